/*
 * Runs a delete-confirmation panel: Delete passes the target's UIFile data to Loading.DeleteDir,
 * destroys the target and hides the panel, while Console and ShowImage only toggle the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DeleteUI : MonoBehaviour
{
    public static DeleteUI instance;
    public Button DeleteButon;
    public Button ConsoleButon;

    public GameObject DeletePancel;

    public GameObject DeleteTheUI;

    // Use this for initialization
    void Start()
    {
        instance = this;
        DeleteButon.onClick.AddListener(Delete);
        ConsoleButon.onClick.AddListener(Console);
    }

    void Delete()
    {
        // With no target set, or one already destroyed, only the panel closes.
        if (DeleteTheUI)
        {
            Loading.DeleteDir(DeleteTheUI.GetComponent<UIFile>().MyData);
            Destroy(DeleteTheUI);
        }

        DeletePancel.SetActive(false);
    }

    public void Console()
    {
        DeletePancel.SetActive(false);
    }

    public void ShowImage(bool show)
    {
        DeletePancel.SetActive(show);
    }
}
