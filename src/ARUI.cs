/*
 * Shows or hides the scan icon; Awake stores this component in the static instance so other code
 * can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARUI : MonoBehaviour
{
    public static ARUI instance;  //自身实例
    public Image ScanImage;       //扫描图标

    void Awake()
    {
        instance = this;
    }


    /// <summary>
    /// 设置是否显示扫描图标
    /// </summary>
    /// <param name="show"></param>
    public void SetScanImageShow(bool show)
    {
        ScanImage.gameObject.SetActive(show);
    }
}
