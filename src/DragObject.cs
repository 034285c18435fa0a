using UnityEngine;

/// <summary>
/// DirZ is the object's camera-space depth, e.g. an object 6 units in front of the camera gives 6.
/// </summary>
public class DragObject : MonoBehaviour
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
        var cameraMatrix = Matrix4x4.TRS(cam.transform.position, cam.transform.rotation, Vector3.one);
        Vector3 cameraSpace = cameraMatrix.inverse.MultiplyPoint3x4(transform.position);
        DirZ = cameraSpace.z;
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
        // The object is placed at the depth it had when the pointer entered.
        pos.z = DirZ;
        transform.position = cam.ScreenToWorldPoint(pos);
    }
}
