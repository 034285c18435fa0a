/*
 * Shows one entry in RightDeal's list. Clicking any entry other than the left-hand ThisData sends
 * it to the right side of the comparison.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TankDataImage : MonoBehaviour, IPointerClickHandler
{
    public Image image1;
    public Text NameText;
    public Image HideImage;

    /// <summary>
    /// Stays -1 until GetAllData assigns the Data Id.
    /// </summary>
    public int SelfDataId = -1;
    public BetterOutline line;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (SelfDataId != RightDeal.instance.ThisData.Id)
        {
            RightDeal.instance.AllRightTextTurn(this);
        }
    }
}
