namespace Vuforia
{
    /// <summary>
    /// A MonoBehaviour that implements the ImageTargetAbstractBehaviour.
    /// </summary>
    public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
    {
    }
}
