using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// ui界面的相机来拍模型纹理贴图
/// </summary>
public class ReUiIM : MonoBehaviour
{
    /// <summary>
    /// 相机需要调动的纹理
    /// </summary>
    public RenderTexture text;
    /// <summary>
    /// Intentionally empty; the render texture is only assigned in the editor.
    /// </summary>
    private void Awake()
    {
     
    }
}
