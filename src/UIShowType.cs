/*
 * Singleton that owns the message list and the file panel. SetStart merges Loading.Data and the
 * pending Loading.WData into Messages, creating one UIMessage per entry not yet present; pending
 * entries are flagged new, copied into Loading.Data, and WData is cleared. MessageShow plays the
 * panel's slide animations and adds a built-in entry each time the panel opens. FileShow has
 * TankManager load all tanks before sliding the file panel out.
 */
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

using System;

public class UIShowType : MonoBehaviour
{
    public static UIShowType instance;

    public Animation MessagePancelAnim;

    public GameObject FilePancel;
    private Animation FileAnimation;

    public GameObject MessagePrefab;

    public Transform MessageParent;

    public Dictionary<int, Data> ShowDic = new Dictionary<int, Data>();

    /// <summary>
    /// Keys are Messages.Count at insertion time, so they run 0, 1, 2 and so on. Duplicates are
    /// skipped with ContainsValue, which is a linear scan.
    /// </summary>
    public Dictionary<int, ImageData> Messages = new Dictionary<int, ImageData>();

    // Host of the built-in entry's package; the start can set it.
    public static string DownloadServer = "http://downloads.example";

    private void Awake()
    {
        instance = this;
        // Requires FilePancel to carry a FilePancel component whose DeleteUI object carries a
        // DeleteUI component.
        this.FilePancel.GetComponent<FilePancel>().DeleteUI.GetComponent<DeleteUI>().Console();
        FileAnimation = FilePancel.GetComponent<Animation>();
    }

    public void SetStart()
    {
        for (int i = 0; i < Loading.Data.Count; i++)
        {
            if (!Messages.ContainsValue(Loading.Data[i]))
            {
                Messages.Add(Messages.Count, Loading.Data[i]);

                CreatMessage(Loading.Data[i]);
            }
        }

        // Walks WData backwards, so the most recently queued entry is instantiated first among the
        // new ones.
        for (int i = Loading.WData.Count - 1; i >= 0; i--)
        {
            ImageData temp = Loading.WData[i];
            if (!Messages.ContainsValue(temp))
            {
                Messages.Add(Messages.Count, temp);

                CreatMessage(temp, true);

            }
            // Entries move into Loading.Data even if Messages already had them. The Clear below
            // means the next SetStart will not process them again.
            if (!Loading.Data.Contains(temp))
            {
                Loading.Data.Add(temp);
            }
        }
        Loading.WData.Clear();
    }
    bool MesShow;
    public Animation MessageShowAnim;
    public void MessageShow(bool show)
    {
        // Repeating the current state is a no-op, but every switch from hidden to shown still
        // instantiates a fresh built-in entry.
        if (show == MesShow)
        {
            return;
        }
        MesShow = show;
        if (show)
        {
            ImageData id = new ImageData();
            id.ID = 5;
            id.ShowText = "身份证背面可以扫描出一个坦克";
            id.texture = Resources.Load<Texture>("FTI7_scaled");
            id.URL = DownloadServer + "/artanks/uploads/resource/55/titzip.zip";

            CreatMessage(id, true);
            MessagePancelAnim.Play("MessagePancelOut");
        }
        else
        {
            MessagePancelAnim.Play("MessagePancelIn");
        }
    }

    void CreatMessage(ImageData data, bool New = false)
    {
        // MessagePrefab must carry a UIMessage component.
        Instantiate(MessagePrefab, MessageParent).GetComponent<UIMessage>().GetData(data, New);
    }

    /// <param name="show"></param>
    public void FileShow(bool show)
    {
        if (show)
        {
            // Tanks are loaded before the panel animates out.
            TankManager.instance.LoadAll();
        }
        if (show)
        {
            FileAnimation.Play("FileMessageOut");
        }
        else
        {
            FileAnimation.Play("FileMessageIn");
        }
    }
}
