/*
 * Builds the scrolling list of tank entries from pooled prefab instances. MianbanCHang calls
 * Loading.LoadTanKeData, drops pooled entries that were destroyed and resets the pool cursor. It
 * then fills entries first for tanks in Loading.TankDataDic that are not in TankManager.LocalTank
 * (flag true), then for each local tank (flag false). AllImage maps a tank Id to its entry so
 * TurnScroll can scroll to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FilePancel : MonoBehaviour
{
    public static FilePancel instance;
    public ScrollRect scro;
    public GameObject FilePrefab;

    public Transform FileParent;

    public GameObject DeleteUI;
    public Dictionary<int, Transform> AllImage = new Dictionary<int, Transform>();
    List<GameObject> Shili = new List<GameObject>();
    int shiliid;

    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Ids with no entry leave the scroll position as it is.
    /// </summary>
    public void TurnScroll(int Id)
    {
        if (AllImage.ContainsKey(Id))
        {
            // Position 1 is the top, where sibling index 0 is: index 2 of 10 gives 0.8.
            float count = AllImage[Id].GetSiblingIndex();
            scro.verticalNormalizedPosition = 1 - (count / AllImage.Count);
        }
    }

    //对所有截图进行赋值
    public void MianbanCHang()
    {
        //从TankDataList内读取数据
        Loading.LoadTanKeData();

        // Walks backwards so removing an entry does not skip the next one; destroyed entries
        // compare false in Unity.
        for (int i = Shili.Count - 1; i >= 0; i--)
        {
            if (!Shili[i])
            {
                Shili.Remove(Shili[i]);
            }
        }
        shiliid = 0;
        foreach (var item in Loading.TankDataDic)
        {
            if (!TankManager.instance.LocalTank.ContainsKey(item.Value.Id))
            {
                CreatOnePrefab(item.Value, true);
            }
        }

        foreach (var item in TankManager.instance.LocalTank)
        {
            CreatOnePrefab(item.Value, false);
        }
    }

    //创建一个预设体
    public void CreatOnePrefab(Data data, bool youmeiyou)
    {
        GameObject Deprefab;
        if (shiliid < Shili.Count)
        {
            Deprefab = Shili[shiliid];
        }
        else
        {
            Deprefab = Instantiate(FilePrefab, FileParent);
            Shili.Add(Deprefab);
        }
        shiliid++;
        // A pooled entry may have shown another tank before, so the Id always points at this one.
        AllImage[data.Id] = Deprefab.transform;
        // Each filled entry moves to the top, so the last one filled is shown first.
        Deprefab.transform.SetAsFirstSibling();
        UIFile fl = Deprefab.GetComponentInChildren<UIFile>();
        fl.GetAndSetMessage(data, youmeiyou);
        fl.DeletePancel = this.DeleteUI;
    }

    public void CreatTank(Dictionary<int, Data> dic)
    {
        MianbanCHang();
    }
}
