/*
 * Places the three handle points of the left and right stat areas along axes that run from
 * PointCenter toward UpPoint, LeftPoint and RightPoint. Start measures the axes. SetLeft and
 * SetRight then scale each axis by a value divided by 100 and ask that side's Area to redraw.
 */
using UnityEngine;

public class SetLengthData : MonoBehaviour
{
    public static SetLengthData instance;
    /// <summary>
    /// 开始时候的中点
    /// </summary>
    public Transform PointCenter;
    /// <summary>
    /// 上点
    /// </summary>
    public Transform UpPoint;
    /// <summary>
    /// 左点
    /// </summary>
    public Transform LeftPoint;
    /// <summary>
    /// 右点
    /// </summary>
    public Transform RightPoint;
    /// <summary>
    /// 左控制点
    /// </summary>
    public Transform LeftControl;
    /// <summary>
    /// 右控制点
    /// </summary>
    public Transform RightControl;
    public Vector3 DirX;
    public Vector3 DirY;
    public Vector3 DirZ;
      
    void Start()
    {
        // instance is set in Start, so any call through it before Start has run finds null.
        instance = this;
        DirX = UpPoint.position - PointCenter.position;
        DirY = LeftPoint.position - PointCenter.position;
        DirZ = RightPoint.position - PointCenter.position;

    }
    public void SetLeft(Vector3 pos)
    {
        // A value of 100 reaches the end point, 50 lands halfway and 0 lands on the centre. For
        // example, FirePower 80 puts child 0 at PointCenter + 0.8 × DirX. Values over 100 go past
        // the end point. LeftControl must have at least three children.
        LeftControl.GetChild(0).position = PointCenter.position + DirX * (pos.x / 100);
        LeftControl.GetChild(1).position = PointCenter.position + DirY * (pos.y / 100);
        LeftControl.GetChild(2).position = PointCenter.position + DirZ * (pos.z / 100);
        LeftControl.GetComponent<Area>().Draw();
    }
    public void SetRight(Vector3 pos)
    {
        RightControl.GetChild(0).position = PointCenter.position + DirX * (pos.x / 100);
        RightControl.GetChild(1).position = PointCenter.position + DirY * (pos.y / 100);
        RightControl.GetChild(2).position = PointCenter.position + DirZ * (pos.z / 100);
        RightControl.GetComponent<Area>().Draw();
    }
}
