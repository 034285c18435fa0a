/*
 * Shows a panel that compares two tanks. Control plays the open or close animation. On each open
 * it destroys and rebuilds one TankDataImage entry per Loading.TankDataDic item, then fills the
 * left side from ThisData. Clicking an entry calls AllRightTextTurn, which fills the right side
 * and paints that entry in the Other colours. LastDat remembers that entry so its look can be
 * restored when another one is picked. Both sides send (FirePower, EngineDriven, Defense) to
 * SetLengthData to draw the stat areas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RightDeal : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake. TankDataImage reaches this panel through it.
    /// </summary>
    public static RightDeal instance;



    public Text LeftName;
    public Text RightName;

    public Text LeftFireText;
    public Text RightFireText;

    public Text LeftMoveText;
    public Text RightMoveText;

    public Text LeftDefenseText;
    public Text RightDefenseText;



    Animation anim;
    /// <summary>
    /// 控制界面显示隐藏的按钮
    /// </summary>
    [Header("控制显示的按钮")]
    public Button ControlButton;
    /// <summary>
    /// 这个按钮之前显示的图片组件
    /// </summary>
    Image ButtomImage;
    Data thisData;
    /// <summary>
    /// 按钮存储的父类物体
    /// </summary>
    [Header("存放预制体的父类")]
    public Transform DataParent;
    /// <summary>
    /// 按压按钮后 按钮子类游戏物体要生成的预制体
    /// </summary>
    [Header("预制体")]
    public GameObject DataPrefab;

    public Color SelfColor;
    public Color SelfBian;
    public Color OtherColor;
    public Color OtherBian;

    /// <summary>
    /// 使用数据存储的面版处理
    /// </summary>
    public Data ThisData 
    {
        get
        {
            return thisData;
        }
        // Stores the value, then, if an entry with the same Id is already listed, shows it
        // unmarked in the Self colours. If that entry was the right-hand pick, LastDat is cleared
        // so it is not repainted later. A null value throws at value.Id.
        set
        {
            thisData = value;
            if (DataList.ContainsKey(value.Id))
            {
                DataList[value.Id].HideImage.enabled = false;
                DataList[value.Id].NameText.color = SelfColor;
                DataList[value.Id].line.effectColor = SelfBian;
                if (LastDat != null)
                {
                    if (LastDat.SelfDataId == value.Id)
                    {
                        LastDat = null;
                    }
                }
            }

        } 
    }
    /// <summary>
    /// 判断界面是否关闭
    /// </summary>
    [HideInInspector]
    public bool HasOpen;
    /// <summary>
    /// 按钮打开时点击的图片
    /// </summary>
    public Sprite OpenSpri;
    /// <summary>
    /// 按钮关闭时点击的图片
    /// </summary>
    public Sprite CloseSpri;

    TankDataImage current;
    TankDataImage LastDat;

    /// <summary>
    /// Built with the keys of Loading.TankDataDic but looked up by Data.Id. An entry is found only
    /// when the key equals the Data's Id.
    /// </summary>
    Dictionary<int, TankDataImage> DataList = new Dictionary<int, TankDataImage>();

    private void Awake()
    {
        instance = this;
        ControlButton.onClick.AddListener(Control);
        ButtomImage = ControlButton.GetComponent<Image>();
        anim = GetComponent<Animation>();
    }

    public void CurrentIdTurn()
    {
        // Throws KeyNotFoundException if ThisData's Id has no listed entry, for example before the
        // panel has ever been opened.
        DataList[thisData.Id].HideImage.enabled = true;
        DataList[thisData.Id].NameText.color = SelfColor;
        DataList[thisData.Id].line.effectColor = SelfBian;
    }
    /// <summary>
    /// 按压这个按钮控制物体出现/消失
    /// </summary>
    public void Control()
    {
        AudioManager.Instance.Play("dianji",1);

        // HasOpen true means the panel is showing. This click plays MessGeIn and puts back
        // OpenSpri.
        if (HasOpen)
        {
            anim.Play("MessGeIn");
            ButtomImage.sprite = OpenSpri;

        }
        else
        {
            anim.Play("MessGOut");
            ButtomImage.sprite = CloseSpri;
            // Clearing and rebuilding on every open keeps DataList in step with
            // Loading.TankDataDic; the old entries under the list go too, so each tank is listed once.
            foreach (var item in DataList)
                Destroy(item.Value.gameObject);
            DataList.Clear();

            // After Clear the count is 0, so the list is rebuilt whenever the source holds at
            // least one item.
            if (DataList.Count < Loading.TankDataDic.Count)
            {
                GetAllData(Loading.TankDataDic);
            }
        }
        HasOpen = !HasOpen;
    }
    /// <summary>
    ///获取资源包里面图片update
    /// </summary>
    public void GetAllData(Dictionary<int, Data>AllDic)
    {
        foreach (var item in AllDic)
        {
            //存储左侧按钮的图片资源
            GameObject go = Instantiate(DataPrefab, DataParent);
            TankDataImage im = go.GetComponent<TankDataImage>();
            //留出来以后关联碰到的图片的Id  用来存储数据
            im.SelfDataId = item.Value.Id;
            // A new Sprite is created on every open. It covers the whole texture, with its pivot
            // at the centre.
            im.image1.sprite = Sprite.Create(item.Value.texture, new Rect(Vector2.zero, new Vector2(item.Value.texture.width, item.Value.texture.height)), new Vector2(0.5f, 0.5f));

            // Add throws on a duplicate key. The Clear in Control empties the dictionary first.
            DataList.Add(item.Key, im);

            if (thisData)
            {
                if (item.Value.Id == ThisData.Id)
                {
                    current = im;
                    // current points at the entry for ThisData, and only that entry's HideImage is
                    // turned off here.
                    im.HideImage.enabled = false;
                }
            }
        }

        if (ThisData)
        {
            AllLeftTextTurn(ThisData);
        }
       
    }

    void AllLeftTextTurn(Data da)
    {
        string tex=da.AbName;
        // Maps the internal AbName to a display name. Any name not listed is shown unchanged.
        switch (da.AbName)
        {
            case "T34":
                tex = "T-34坦克";
                break;
            case "QiuJiEr":
                tex = "丘吉尔坦克";
                break;
            case "M1A1":
                tex = "M1型艾布拉姆斯坦克";
                break;
            case "SherMan":
                tex = "谢尔曼坦克";
                break;
            case "Mark":
                tex = "马克I型坦克";
                break;
            case "FT17":
                tex = "雷诺FT17坦克";
                break;
            case "A7V":
                tex = "A7V型坦克";
                break;
            case "Tiger2":
                tex = "虎王坦克";
                break;
            
        }
        LeftName.text = tex;
        LeftMoveText.text = "机动性";
        LeftFireText.text = "火力值";
        LeftDefenseText.text = "防御力";

        // The stats go in as x = FirePower, y = EngineDriven, z = Defense. SetLengthData divides
        // them by 100.
        SetLengthData.instance.SetLeft(new Vector3(da.FirePower, da.EngineDriven, da.Defense));
        // Resets the right side: the previous pick's HideImage goes back on, the right texts are
        // emptied and the right area collapses.
        if (LastDat)
        {
            LastDat.HideImage.enabled = true;
        }

        RightName.text = string.Empty;
        RightMoveText.text = string.Empty;
        RightFireText.text = string.Empty;
        RightDefenseText.text = string.Empty;

        // A zero vector puts all three right handles on PointCenter.
        SetLengthData.instance.SetRight(Vector3.zero);
    }

    public void AllRightTextTurn(TankDataImage Id)
    {

        // Clicking the entry that is already on the right does nothing.
        if (Id == LastDat)
        {
            return;
        }
        // The previous pick gets its Self look back before the new entry is marked.
        if (LastDat != null)
        {
            LastDat.HideImage.enabled = true;
            LastDat.NameText.color = SelfColor;
            LastDat.line.effectColor = SelfBian;
        }

        // The entry's SelfDataId is passed to Loading.BackData to get the Data shown on the right.
        Data da = Loading.BackData(Id.SelfDataId);
        string tex = da.AbName;
        switch (da.AbName)
        {
            case "T34":
                tex = "T-34坦克";
                break;
            case "QiuJiEr":
                tex = "丘吉尔坦克";
                break;
            case "M1A1":
                tex = "M1型艾布拉姆斯坦克";
                break;
            case "SherMan":
                tex = "谢尔曼坦克";
                break;
            case "Mark":
                tex = "马克I型坦克";
                break;
            case "FT17":
                tex = "雷诺FT17坦克";
                break;
            case "A7V":
                tex = "A7V型坦克";
                break;
            case "Tiger2":
                tex = "虎王坦克";
                break;
            
        }
        RightName.text = tex;
        RightMoveText.text = "机动性";
        RightFireText.text = "火力值";
        RightDefenseText.text = "防御力";

        // The new pick is painted in the Other colours to set it apart from the Self colours.
        LastDat = Id;
        LastDat.HideImage.enabled = false;
        LastDat.NameText.color = OtherColor;
        LastDat.line.effectColor = OtherBian;

        SetLengthData.instance.SetRight(new Vector3(da.FirePower, da.EngineDriven, da.Defense));
    }

}
