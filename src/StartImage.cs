using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StartImage : MonoBehaviour
{
    /// <summary>
    /// 图片在数据对应文件夹的表示
    /// </summary>
    public int Index;
    /// <summary>
    /// 图片大类型
    /// </summary>
    public Transform tran;
    /// <summary>
    /// 存储的图片数据
    /// </summary>
    public ImageData data;
    /// <summary>
    /// 鼠标进入图片和离开图片的距离
    /// </summary>
    float dis;

    void Start()
    {
        tran = transform.parent.parent;
    }




}
