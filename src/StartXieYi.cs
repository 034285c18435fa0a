/*
 * Handles a first-run agreement. The panel holding Sure is shown unless First.txt in
 * persistentDataPath contains exactly "1". Agreeing writes "1" and hides the panel; refusing quits
 * the application.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class StartXieYi : MonoBehaviour
{
    /// <summary>
    /// 存储的路径
    /// </summary>
    string Path;
    /// <summary>
    /// 是否同意
    /// </summary>
    public Button Sure;
    /// <summary>
    /// 是否拒绝
    /// </summary>
    public Button Consol;

    void Start()
    {
        Path = Application.persistentDataPath + "/First.txt";
        if (FirstEnterOrNot(Path))
        {

            Sure.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            Sure.transform.parent.gameObject.SetActive(true);

        }
        Sure.onClick.AddListener(SureButton);
        Consol.onClick.AddListener(ConSoleButton);
    }
    /// <summary>
    /// 判断是不是第一次进入
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    bool FirstEnterOrNot(string path)
    {
        // A missing file counts as not agreed, so the panel is shown.
        if (!File.Exists(path))
        {
            return false;
        }

        //文件存在就打开 拿到文本
        string Mess = File.ReadAllText(path);
        // The match is exact, so contents such as "1\n" or " 1" count as not agreed.
        if (Mess.Equals("1"))
        {
            return true;
        }
        return false;

    }
    /// <summary>
    /// 选择了同意
    /// </summary>
    void SureButton()
    {
        Sure.transform.parent.gameObject.SetActive(false);

        if (!File.Exists(Path))
        {
            File.Create(Path).Close();
        }
        // WriteAllText replaces whatever the file held before.
        File.WriteAllText(Path, "1");
    }
    /// <summary>
    /// 选择了退出
    /// </summary>
    void ConSoleButton()
    {
        // Application.Quit has no effect in the Unity editor.
        Application.Quit();

    }

}
