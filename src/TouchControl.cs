/*
 * Static helpers that read the current touches and adjust a transform: one finger turns it about
 * its Y axis and two fingers scale it. Scaling keeps its start distance and scale in static fields
 * between calls.
 */
using UnityEngine;

public class TouchControl
{
    public static float Speed_Rotate = 20f;
    public static float Speed_Scal = 0.001f;
    static Touch touch1;
    static Touch touch2;
    static float Dis;

    public static float OldDis;
    public static float turnDis;
    public static Vector3 scal;

    /// <summary>
    /// 一指旋转
    /// </summary>
    public static void OneFigerRotate(Transform tran)
    {
        if (Input.touchCount == 1)
        {
            touch1 = Input.GetTouch(0);
            if (touch1.phase == TouchPhase.Moved)
            {
                // Horizontal finger movement times frame time and speed, clamped to 5 degrees
                // either way: a 100-pixel move at 0.02 s and speed 20 gives 40, cut to 5.
                Dis = Input.GetTouch(0).deltaPosition.x * Time.deltaTime * Speed_Rotate;
                Dis = Mathf.Clamp(Dis, -5, 5);
                tran.rotation = tran.rotation * Quaternion.Euler(0, -Dis, 0);
            }
        }
    }

    /// <summary>
    /// 双指缩放
    /// </summary>
    public static void TwoFigerScale(Transform tran)
    {
        if (Input.touchCount == 2)
        {
            touch1 = Input.GetTouch(0);
            touch2 = Input.GetTouch(1);
            // When the second finger lands, the start distance and current scale are stored and
            // nothing changes that frame.
            if (touch2.phase == TouchPhase.Began)
            {
                //获取两指目前的距离
                OldDis = Vector2.Distance(touch1.position, touch2.position);
                //获取物体的缩放
                 scal = tran.localScale;
                return;
            }
            Dis = Vector2.Distance(touch1.position, touch2.position);
            turnDis = Dis - OldDis;
            turnDis *= Speed_Scal;
            scal+= Vector3.one*turnDis;
            // The scale is applied only while x lies strictly between 0.3 and 2, but scal keeps
            // changing outside that range; each pixel of spread changes every axis by Speed_Scal,
            // 0.001 by default.
            if (scal.x> 0.3&& scal.x < 2f)
            {
                tran.localScale = scal;
            }
            OldDis = Dis;
        }
    }
}
