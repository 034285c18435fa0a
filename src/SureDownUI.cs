/*
 * Confirms a resource download for `date`. Sure starts Loading.LoadZipFromWWW as a coroutine on
 * this component and hides the dialog. Cancel hides the dialog, sets TankManager.GoFind to false
 * and, when an ARUI exists, shows the scan prompt again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SureDownUI : MonoBehaviour
{
    public static SureDownUI instance;
    /// <summary>
    /// 选择框界面
    /// </summary>
    public GameObject SurePancel;
    /// <summary>
    /// 确定 按钮
    /// </summary>
    public Button SureButon;
    /// <summary>
    /// 取消 按钮
    /// </summary>
    public Button ConsoleButon;

    /// <summary>
    /// The Data that is passed to the download when Sure is clicked.
    /// </summary>
    public Data date;
    /// <summary>
    /// 是否显示文件下载进度
    /// </summary>

    public bool ShowFilePancel=true;
    void Start()
    {
        instance = this;
        SurePancel.SetActive(false);
        SureButon.onClick.AddListener(Sure);
        ConsoleButon.onClick.AddListener(Console);
    }

    void Sure()
    {
        // The coroutine runs on this MonoBehaviour, so it stops if this component's GameObject is
        // deactivated or destroyed.
        StartCoroutine(Loading.LoadZipFromWWW(date, ShowFilePancel));
        SurePancel.SetActive(false);
    }
    void Console()
    {
        SurePancel.SetActive(false);
        //放弃下载后 相当于上次没有识别出来
        TankManager.instance.GoFind = false;
        //放弃下载资源 重新显示识别图像的界面
        if (ARUI.instance != null)
        {
            ARUI.instance.SetScanImageShow(true);
        }
    }
}
