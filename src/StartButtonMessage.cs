/*
 * Runs the main menu. Start finds its buttons by child paths. Show slides the menu in and out.
 * AllImageS highlights one page at a time: index 0 for message, 1 for AR and 2 for file, so it
 * needs at least three items. The message and file views shut each other out: opening one closes
 * the other through UIShowType.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartButtonMessage : MonoBehaviour
{
    public static StartButtonMessage instance;
    /// <summary>
    /// ar识别按钮
    /// </summary>
    Button ARButton;
    /// <summary>
    /// 信息界面按钮
    /// </summary>
    Button MessageButton;
    /// <summary>
    /// 文件界面按钮
    /// </summary>
    Button FileButton;
    /// <summary>
    /// 退出按钮
    /// </summary>
    Button QuitButton;

    public GameObject[] AllImageS;

    int index;
    /// <summary>
    /// 控制显示的按钮
    /// </summary>
    Button ControlButton;
    Image ButtonImage;
    Animation anim;
    /// <summary>
    /// 收起按钮的图片
    /// </summary>
    public Sprite OutImage;
    /// <summary>
    /// 展开按钮的图片
    /// </summary>
    public Sprite InImage;
    /// <summary>
    /// 展开标志
    /// </summary>
    bool IsOpen;
    /// <summary>
    /// 信息展示界面打开标志
    /// </summary>
    bool MessageShow;
    /// <summary>
    /// 文件展示标志
    /// </summary>
    bool FileShow;

    void Start()
    {
        instance = this;
        anim = GetComponent<Animation>();
        // The child path "ARButton/Button" must exist, or Find returns null and this line throws.
        ARButton = transform.Find("ARButton").Find("Button").GetComponent<Button>();
        ARButton.onClick.AddListener(ARClick);
        MessageButton = transform.Find("MessageButton").Find("Button").GetComponent<Button>();
        MessageButton.onClick.AddListener(MessageClick);
        FileButton = transform.Find("FileButton").Find("Button").GetComponent<Button>();
        FileButton.onClick.AddListener(FileClick);
        QuitButton = transform.Find("QuitBtn").Find("Button").GetComponent<Button>();
        QuitButton.onClick.AddListener(QuitClick);

        ControlButton = transform.Find("ControlButton").GetComponent<Button>();
        ControlButton.onClick.AddListener(Show);
        ButtonImage = ControlButton.GetComponent<Image>();

        // All highlights start hidden, and index starts at 0.
        for (int i = 0; i < AllImageS.Length; i++)
        {
            AllImageS[i].SetActive(false);
        }
    }
    void QuitClick()
    {
        Application.Quit();
    }
    void Show()
    {
       
        
        // IsOpen starts false, so the first click plays "Out" and shows InImage.
        if (IsOpen)
        {
            anim.Play("In");
            ButtonImage.sprite = OutImage;

        }
        else
        {
            anim.Play("Out");
            ButtonImage.sprite = InImage;

        }
        ButtonImage.SetNativeSize();
        IsOpen = !IsOpen;
        AudioManager.Instance.Play("dianji",1);
    }
    /// <summary>
    /// 自动点文件展示按钮
    /// </summary>
    public static void ClickFile()
    {
        // Invoking onClick runs FileClick just as a real click would, sound included. Start must
        // have run first, since it sets both instance and FileButton.
        instance.FileButton.onClick.Invoke();
    }
    public void FileClick()
    {
        AudioManager.Instance.Play("dianji", 1);
        // A second click closes the file view and hides the current highlight.
        if (FileShow)
        {
            FileShow = !FileShow;
            UIShowType.instance.FileShow( FileShow);
            AllImageS[index].SetActive(false);
            return;
        }

        AllImageS[index].SetActive(false);
        index = 2;
        AllImageS[index].SetActive(true);

        FileShow = !FileShow;
        // If the message view is open, it is closed so only one view shows.
        if (FileShow && MessageShow)
        {
            MessageShow = !MessageShow;
            UIShowType.instance.MessageShow(MessageShow);
        }
        UIShowType.instance.FileShow(FileShow);
    }
    public void MessageClick()
    {
        AudioManager.Instance.Play("dianji", 1);
        if (MessageShow)
        {
            MessageShow = !MessageShow;
            AllImageS[index].SetActive(false);
            UIShowType.instance.MessageShow(MessageShow);
            return;
        }
        AllImageS[index].SetActive(false);
        index = 0;
        AllImageS[index].SetActive(true);
        // The MoveTexture image is hidden before the message view opens.
        if (MoveTexture.instance.ShowImage.activeSelf)
        {
            MoveTexture.instance.ShowImage.SetActive(false);
        }

        MessageShow = !MessageShow;
        if (FileShow && MessageShow)
        {
            FileShow = !FileShow;
            UIShowType.instance.FileShow(FileShow);
        }
        UIShowType.instance.MessageShow(MessageShow);
    }
    void ARClick()
    {
        // Sets the SaoMiao flag and the AR highlight, then loads the "ARSence" scene.
        HeiBanData.Data.SaoMiao = true;
        AllImageS[index].SetActive(false);
        index = 1;
        AllImageS[index].SetActive(true);
        SenceManager.LoadScene("ARSence", null);
    }
}
