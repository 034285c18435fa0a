/*
 * Detects a long press: OnPointerDown starts a timer through LongPress, OnPointerUp stops it, and
 * Update logs a long press once more than Ping seconds pass while still held, then stops the timer
 * so it logs once per press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnImage : MonoBehaviour
{
    public float Ping;

    public OnImage()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (IsStart)
        {
            // With Ping 1 and a press at 10 s, the log comes on the first frame after 11 s.
            if (Time.time - LastTime > Ping)
            {
                IsStart = false;//停止当前倒数
                Debug.Log ("长按");
            }
        }
    }
    private bool IsStart;
    float LastTime;
    public void OnPointerDown(PointerEventData eventData)
    {
        LongPress(true);
        Debug.Log("按下");
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (IsStart)
        {
            LongPress(false);
            Debug.Log("抬起");
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("离开");

    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("进入");

    }
    // LongPress 长按，触发按钮 长按超过多长时间算是长按
    public void LongPress(bool bStart)
    {
        IsStart = bStart;
        LastTime = Time.time;
    }
}
