/*
 * Runs a drag-and-drop panel for the seven part buttons. Init gives each button down and up
 * listeners. A press shows that part's icon at the pointer and highlights the part on the
 * registered TankChange. A release casts a ray from `came`: a hit swaps the part's materials and
 * counts the drop, and a miss only resets the highlight. Awake registers this panel in
 * HeiBanData.Data.PZUi and hides it. Buttons react only after Init has run. Each button's
 * GameObject name is parsed as an integer and used as an index into Icons and into the TankChange
 * lists.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

/// <summary>
/// 更换ui
/// </summary>
public class PZUI : MonoBehaviour
{
    [Header("拆分1")]
    public Button Chai1Btn;
    [Header("拆分2")]
    public Button Chai2Btn;
    [Header("拆分3")]
    public Button Chai3Btn;
    [Header("拆分4")]
    public Button Chai4Btn;
    [Header("拆分5")]
    public Button Chai5Btn;
    [Header("拆分6")]
    public Button Chai6Btn;
    [Header("拆分7")]
    public Button Chai7Btn;

    public RenderTexture text;

    public Camera came;

    public List<Sprite> Icons;

    public Image ImageIcon;

    public ScrollRect ScrollRecta;

    private RaycastHit hitInfo;

    private bool _moveGo;

    Ray ray;
    private void Awake()
    {
        // TankChange.YesOk reaches this panel through this registration to hide it.
        HeiBanData.Data.PZUi = this;
        this.gameObject.SetActive(false);
    }
    public void Init()
    {
        // Every button's GameObject name must parse as a 16-bit integer. For example, a button
        // named "3" picks Icons[3] and Tankemas[3] in TankChange.
        EventTriggerListener.Get(Chai1Btn.gameObject).onDown = OnButtonDown;
        EventTriggerListener.Get(Chai1Btn.gameObject).onEnter = OnButtonEnter;
        EventTriggerListener.Get(Chai1Btn.gameObject).onUp = OnButtonUp;
        EventTriggerListener.Get(Chai2Btn.gameObject).onDown = OnButtonDown;
        EventTriggerListener.Get(Chai2Btn.gameObject).onEnter = OnButtonEnter;
        EventTriggerListener.Get(Chai2Btn.gameObject).onUp = OnButtonUp;
        EventTriggerListener.Get(Chai3Btn.gameObject).onDown = OnButtonDown;
        EventTriggerListener.Get(Chai3Btn.gameObject).onEnter = OnButtonEnter;
        EventTriggerListener.Get(Chai3Btn.gameObject).onUp = OnButtonUp;
        EventTriggerListener.Get(Chai4Btn.gameObject).onDown = OnButtonDown;
        EventTriggerListener.Get(Chai4Btn.gameObject).onEnter = OnButtonEnter;
        EventTriggerListener.Get(Chai4Btn.gameObject).onUp = OnButtonUp;
        EventTriggerListener.Get(Chai5Btn.gameObject).onDown = OnButtonDown;
        EventTriggerListener.Get(Chai5Btn.gameObject).onEnter = OnButtonEnter;
        EventTriggerListener.Get(Chai5Btn.gameObject).onUp = OnButtonUp;
        EventTriggerListener.Get(Chai6Btn.gameObject).onDown = OnButtonDown;
        EventTriggerListener.Get(Chai6Btn.gameObject).onEnter = OnButtonEnter;
        EventTriggerListener.Get(Chai6Btn.gameObject).onUp = OnButtonUp;
        EventTriggerListener.Get(Chai7Btn.gameObject).onDown = OnButtonDown;
        EventTriggerListener.Get(Chai7Btn.gameObject).onEnter = OnButtonEnter;
        EventTriggerListener.Get(Chai7Btn.gameObject).onUp = OnButtonUp;
    }

    void OnButtonEnter(GameObject go)
    {

    }
    void OnButtonUp(GameObject go)
    {
        // Stops Update from moving the icon and turns scrolling back on, which OnButtonDown had
        // turned off.
        _moveGo = false;
        ImageIcon.enabled = false;
        ScrollRecta.enabled = true;

        //射线检测结果
        RaycastHit hit;
        // The ray goes from the camera through the pointer, up to 1000 units. Any collider hit
        // counts as a drop. Before this, ChangeCol left MeshColliders enabled only on the pressed
        // part's objects.
        bool isSelcted = Physics.Raycast(came.ScreenPointToRay(Input.mousePosition), out hit, 1000);
        
        if (isSelcted)
        {
            if (HeiBanData.Data.TankChange)
            {
                // Num counts successful drops and is set back to 0 by TankChange.BackResect. The
                // drop that brings Num to 7 calls YesOk, which hides this panel.
                HeiBanData.Data.Num += 1;
                Debug.Log("aaaaaaaaaaaa");
                HeiBanData.Data.TankChange.Change(Convert.ToInt16(go.name), false);
                if (HeiBanData.Data.Num >= 7)
                {
                    HeiBanData.Data.TankChange.YesOk();
                }
                EventTriggerListener.Rem(go);
            }
        }
        else
        {
            if (HeiBanData.Data.TankChange)
            {
                Debug.Log("bbbbbbbbbbb");
                // A miss only restores the normal outline colour; the part keeps its materials.
                HeiBanData.Data.TankChange.ChangeCol(Convert.ToInt16(go.name), false);
            }
        }


    }
    void OnButtonDown(GameObject go)
    {
        // While no TankChange has registered, a press does nothing and no drag begins.
        if (HeiBanData.Data.TankChange)
        {
            ScrollRecta.enabled = false;
            ImageIcon.sprite = Icons[Convert.ToInt16(go.name)];
            // Resizes the icon to the sprite's own pixel size, because the buttons' sprites may
            // differ in size.
            ImageIcon.SetNativeSize();
            ImageIcon.enabled = true;
            _moveGo = true;

            // Besides setting the highlight colour, ChangeCol leaves colliders only on this part,
            // so the drop ray can only pick it.
            HeiBanData.Data.TankChange.ChangeCol(Convert.ToInt16(go.name), true);
        }


    }
    void OnChai1Btn()
    {

    }
    // Update is called once per frame
    void Update()
    {
        if (_moveGo)
        {
            ImageIcon.transform.position = Input.mousePosition;
        }


        Debug.DrawLine(ray.origin, hitInfo.point);



    }
}
