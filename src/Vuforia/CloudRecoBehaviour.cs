namespace Vuforia
{
    /// <summary>
    /// A MonoBehaviour that implements Vuforia Cloud Reco.
    /// </summary>
    public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
    {
        
    }
}
