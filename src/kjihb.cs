using UnityEngine;

/// <summary>
/// Scaling the matrix by 2 halves the camera-space depth, e.g. an object 6 units in front of the
/// camera gives DirZ 3.
/// </summary>
public class kjihb : MonoBehaviour
{
    public Camera cam;
    public string a;
    public string b;
    public byte[] by;
    private float DirZ;
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.T))
        {
            Debug.Log(by);
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
        }
    }
    void OnMouseEnter()
    {
        var DirZcmera = Matrix4x4.TRS(cam.transform.position, cam.transform.rotation, Vector3.one * 2);
        Vector3 DircmeraSpace = DirZcmera.inverse.MultiplyPoint3x4(transform.position);
        DirZ = DircmeraSpace.z;
    }
    private void OnMouseDrag()
    {
        Vector3 pos = Input.mousePosition;
        pos.z = DirZ;
        transform.position = cam.ScreenToWorldPoint(pos);
    }
    private void OnMouseUp()
    {
        Vector3 pos = Input.mousePosition;
        // Doubling brings the depth back to where it was when the pointer entered, so the object
        // is placed at that distance on release.
        pos.z = DirZ*2;
        transform.position = cam.ScreenToWorldPoint(pos);
    }
}
