/*
 * Fills a list card for one saved Data entry. GetAndSetMessage sets the lock icon Suo, builds a
 * sprite from the texture, maps known AbName keys to display names, and marks three stat rows by
 * turning their first N child images red. The delete button passes this card to DeleteUI, and the
 * browse button asks TankManager to create the model. DeletePancel is hidden from the inspector,
 * so code must assign it before delete does anything.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;

public class UIFile : MonoBehaviour
{
    public Data MyData;

    [HideInInspector]
    public GameObject DeletePancel;

    public Image TextImage;

    [Header("浏览按钮")]
    public Button BrowseButton;

    public Button DelectButton;
    public Text NameText;

    public Transform MoveData;
    public Transform FireData;
    public Transform DefendData;
    public GameObject Suo;

    static Dictionary<string, int> an;

    public void Start()
    {
        DelectButton.onClick.AddListener(ShowDeletePanel);
        BrowseButton.onClick.AddListener(BrowseClick);
    }

    public void GetAndSetMessage(Data da, bool youmeiyou)
    {
        if (Suo)
        {
            Suo.SetActive(youmeiyou);
        }

        MyData = da;
        // The sprite covers the whole texture with a centred pivot. A new sprite is created on
        // each call.
        TextImage.sprite = Sprite.Create(da.texture, new Rect(Vector2.zero, new Vector2(da.texture.width, da.texture.height)), new Vector2(0.5f, 0.5f));

        // Any AbName not listed in the switch falls through and is shown as the raw key.
        string a = da.AbName;
        switch (da.AbName)
        {
            case "T34":
                a = "T-34坦克";
                break;

            case "QiuJiEr":
                a = "丘吉尔坦克";
                break;

            case "M1A1":
                a = "M1型艾布拉姆斯坦克";
                break;

            case "SherMan":
                a = "谢尔曼坦克";
                break;

            case "Mark":
                a = "马克I型坦克";
                break;

            case "FT17":
                a = "雷诺FT17坦克";
                break;

            case "A7V":
                a = "A7V型坦克";
                break;

            case "Tiger2":
                a = "虎王坦克";
                break;
        }
        NameText.text = a;

        // For example, EngineDriven 47 gives 4.7, which rounds to 5 red cells. RoundToInt rounds
        // halves to even, so 45 gives 4. Each row needs at least that many children or GetChild
        // throws, and cells are only ever set red here.
        int moveNum = Mathf.RoundToInt(da.EngineDriven / 10f);
        for (int i = 0; i < moveNum; i++)
        {
            MoveData.GetChild(i).GetComponent<Image>().color = Color.red;
        }

        int fireNum = Mathf.RoundToInt(da.FirePower / 10f);
        for (int i = 0; i < fireNum; i++)
        {
            FireData.GetChild(i).GetComponent<Image>().color = Color.red;
        }

        int defendNum = Mathf.RoundToInt(da.Defense / 10f);
        for (int i = 0; i < defendNum; i++)
        {
            DefendData.GetChild(i).GetComponent<Image>().color = Color.red;
        }
    }

    private void ShowDeletePanel()
    {
        if (DeletePancel)
        {
            // DeleteUI receives this card's GameObject as the thing to delete before its panel is
            // shown.
            DeletePancel.GetComponent<DeleteUI>().DeleteTheUI = gameObject;
            DeletePancel.GetComponent<DeleteUI>().ShowImage(true);
        }
    }
    public void BrowseClick()
    {
        Debug.Log("进入虚拟场景                id " + MyData.Id);
        TankManager.instance.CreatModel(MyData);
    }
}
