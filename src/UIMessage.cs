/*
 * Message entry that adds click handling on top of UI's press scaling. GetData stores the
 * ImageData, shows its text and texture, and highlights the entry when ShowEff is set. On click, a
 * link entry opens its URL, or shows UIShowType's message panel when the URL is too short. A model
 * entry either opens SureDownUI's download confirmation, when Loading knows the ID but TankManager
 * has no local tank, or switches to the virtual scene through StartButtonMessage when the tank is
 * already local.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class UIMessage : UI, IPointerClickHandler
{
    public ImageData imageData;

    public Image TextBackImage;

    public Text TextShow;

    public Color OldColor;
    public Color NewColor;

    public override void Start()
    {
        // base.Start must run so rectTran and LocalScal exist for the press effect.
        base.Start();
    }

    public void GetData(ImageData dada, bool ShowEff = false)
    {
        imageData = dada;
        TextShow.text = dada.ShowText;
        // The texture is cast with "as", so a texture that is not a Texture2D becomes null here.
        GetComponent<Image>().sprite = Sprite.Create(dada.texture as Texture2D, new Rect(Vector2.zero, new Vector2(dada.texture.width, dada.texture.height)), new Vector2(0.5f, 0.5f));
        TurnText(ShowEff);
    }

    public void TurnText(bool ShowEff)
    {
        // When ShowEff is true, the backing image is enabled and NewColor is used. UIShowType
        // passes true for newly arrived entries.
        TextBackImage.enabled = ShowEff;
        if (ShowEff)
        {
            TextShow.color = NewColor;
        }
        else
        {
            TextShow.color = OldColor;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ClickOpenURL(imageData);
    }

    public void ClickOpenURL(ImageData imageDat = null)
    {
        // Called without an entry, it opens this message's own one.
        imageDat = imageDat ?? imageData;
        if (imageDat.IsURL)
        {
            // A URL of five characters or fewer is treated as having no link.
            if (imageDat.URL.Length > 5)
            {
                Application.OpenURL(imageDat.URL);
            }
            else
                UIShowType.instance.MessageShow(true);
        }
        else
        {
            if (!TankManager.instance.LocalTank.ContainsKey(imageDat.ModelID))
            {
                if (Loading.ContainID(imageDat.ModelID))
                {
                    Debug.Log("调用下载部分，传送过去ID");

                    // The order matters: fetch the Data from Loading, overwrite its ZIPNameURL
                    // with this entry's URL, then show the confirm panel.
                    SureDownUI.instance.date = Loading.BackData(imageDat.ModelID);
                    SureDownUI.instance.date.ZIPNameURL = imageDat.URL;
                    SureDownUI.instance.SurePancel.SetActive(true);
                }
                else
                {
                    Debug.Log("本地数据库不包含该ID，出错！");
                }
            }
            else
            {
                Debug.Log("本地坦克已经存在，切换虚拟场景！");
                StartButtonMessage.instance.FileClick();
            }
        }
    }
}
