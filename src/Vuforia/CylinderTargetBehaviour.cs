namespace Vuforia
{
    /// <summary>
    /// A MonoBehaviour that implements the CylinderTargetAbstractBehaviour.
    /// </summary>
    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
    {        
    }
}
