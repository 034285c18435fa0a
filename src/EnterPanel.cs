/*
 * Drives the currently selected model (a ModelDeal) from one on-screen panel, kept reachable
 * through a static instance. Awake wires every button to an action on Target, then disables move,
 * fire and reset and hides MessGO; CombinationState is what enables those buttons again. Setting
 * Target shows MessGO unless HeiBanData.Data.SaoMiao is on. MoveAnim and FenState send the paired
 * "Gunstart" and "Gunstop" events through EventManager. Back restores normal time and either loads
 * the main scene or hides the model and scene UI in place, then re-runs RightDeal if it is open.
 */
using UnityEngine.UI;
using UnityEngine;


public class EnterPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last panel to awake is the one other scripts reach;
    /// DefaultTrackableEventHandler checks it for null before touching MessGO.
    /// </summary>
    public static EnterPanel instance;

    /// <summary>
    /// Backing field of Target. Writing it directly skips the setter, so MessGO is not shown or
    /// hidden.
    /// </summary>
    public ModelDeal tar;

    [Header("信息面板")]
    public GameObject MessGO;

    public Button BackButon;

    public Button MoveButon;
    public Button FireButon;

    public Button ResectButon;

    public Button Zuzhuang;
    public Button Huangzhuang;

    public Button YinPin;

    /// <summary>
    /// Set in the inspector. When true, Back loads "MainScene"; when false, Back hides the model
    /// and scene UI and stays in the scene.
    /// </summary>
    public bool BackScene;

    public Image image;

    private void Awake()
    {
        instance = this;
        BackButon.onClick.AddListener(Back);
        ResectButon.onClick.AddListener(FenState);
        MoveButon.onClick.AddListener(MoveAnim);
        FireButon.onClick.AddListener(FireAnim);
        // The three optional buttons are null-checked here and everywhere else, so the panel also
        // works where they are not assigned.
        if (Zuzhuang)
        {
            Zuzhuang.onClick.AddListener(ZuzhuangChang);
        }
        if (Huangzhuang)
        {
            Huangzhuang.onClick.AddListener(HuangzhuangChange);
        }
        if (YinPin)
        {
            YinPin.onClick.AddListener(YinPinPlay);
        }

        MoveButon.interactable = false;
        FireButon.interactable = false;
        ResectButon.interactable = false;

        MessGO.SetActive(false);

        // FenState returns at once when no Target is set, so here it only has an effect if tar was
        // assigned in the inspector.
        FenState();

        if (YinPin)
        {
            YinPin.gameObject.SetActive(false);
        }

        // With the default id 0, both the assemble and swap buttons start hidden.
        ZhuHuanBtnChang();
    }

    public ModelDeal Target
    {
        get { return tar; }
        set
        {
            tar = value;

            MessGO.SetActive(true);

            // Showing first and then hiding means MessGO always ends inactive while scan mode is
            // on.
            if (HeiBanData.Data.SaoMiao)
            {
                MessGO.SetActive(false);
            }
        }
    }

    public void YinPinChange(bool torf)
    {
        if (YinPin)
        {
            YinPin.gameObject.SetActive(torf);
        }
    }

    private void YinPinPlay()
    {
        if (Target)
        {
            Target.YinPinPlay();
        }
    }

    /// <summary>
    /// An id of 1 shows only Zuzhuang, 2 shows only Huangzhuang, and any other value hides both.
    /// </summary>
    public void ZhuHuanBtnChang(int id = 0)
    {
        if (Zuzhuang)
        {
            Zuzhuang.gameObject.SetActive(id == 1);
        }
        if (Huangzhuang)
        {
            Huangzhuang.gameObject.SetActive(id == 2);
        }
    }

    private void HuangzhuangChange()
    {
        // Expects Target to be set, since the button calls into it directly.
        Target.HuanZHuang();
    }

    private void ZuzhuangChang()
    {
        Target.Zuzhaung();
        // Assembly is one-shot: the button hides after use until ZhuHuanBtnChang(1) shows it
        // again.
        Zuzhuang.gameObject.SetActive(false);
    }

    private void Back()
    {
        if (HeiBanData.Data.PZUi)
            HeiBanData.Data.PZUi.gameObject.SetActive(false);
        HeiBanData.Data.SaoMiao = false;
        // Puts time back to normal speed, since other code can change timeScale (Test's T key sets
        // it to 0.2).
        Time.timeScale = 1;
        if (BackScene)
        {
            SenceManager.LoadScene("MainScene", image);
        }
        else
        {
            if (Target != null)
                Target.Parent_E.HidAll(false);
            MyUITurn.instance.ShowSenceUI(false);
            TankManager.instance.HidGo();
        }
        // Runs after either branch, so RightDeal is resynchronised whether or not the scene
        // reloads.
        if (RightDeal.instance.HasOpen)
        {
            RightDeal.instance.CurrentIdTurn();

            RightDeal.instance.Control();
        }
    }

    public void SetButtonaaa()
    {
    }

    public void SetButton(bool show)
    {
        // Toggles the buttons' parent objects, so anything else under those parents is shown or
        // hidden with them.
        MoveButon.transform.parent.gameObject.SetActive(show);
        FireButon.transform.parent.gameObject.SetActive(show);
        ResectButon.transform.parent.gameObject.SetActive(show);
    }

    private void MoveAnim()
    {
        Target.SetAnimtorMove();
        EventManager.Ins.dispatchEvent("Gunstart", null);
    }

    private void FireAnim()
    {
        Target.SetAnimtorFire();
    }

    public void FenState()
    {
        if (!Target)
        {
            return;
        }
        // The model is reset first, then its exhaust, fire and road effects are turned off, and
        // finally the "Back" animator trigger fires.
        Target.ResectModel();

        SetButton(false);

        Target.Parent_E.SetExhaust(false);
        Target.Parent_E.SetExhaust01(false);
        Target.Parent_E.SetFire(false);
        Target.Parent_E.SetFire尾气(false);
        Target.Parent_E.SetRoad(false);

        Target.anim.SetTrigger("Back");
        EventManager.Ins.dispatchEvent("Gunstop", null);
    }

    /// <summary>
    /// This is the only place in this file that re-enables the three buttons Awake disabled.
    /// </summary>
    public void CombinationState()
    {
        MoveButon.interactable = true;
        FireButon.interactable = true;
        ResectButon.interactable = true;
    }
}
