using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A MonoBehaviour to render the camera image using a mesh created as
    /// a child of the camera.
    /// This only works for devices where the camera image is delivered 
    /// in a format directly suppored by Unity, on other devices use the 
    /// ExternPlaneBehaviour.
    /// </summary>
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    {
        // This class does not define any logic.
        // It only has the purpose to give the BackgroundPlaneAbstractBehaviour 
        // a place to live as a component in the Unity Editor. 
    }
}
