namespace Vuforia
{
    /// <summary>
    /// A MonoBehaviour to hide extraneous portions of the video background.
    /// </summary>
    public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
    {
        // This class does not define any logic.
        // It only has the purpose to give the HideExcessAreaAbstractBehaviour
        // a place to live as a component in the Unity Editor.
    }
}
