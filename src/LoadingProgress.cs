/*
 * Shows a progress panel with one status line; Awake registers the static instance and hides the
 * panel, and ShowPro reactivates it and writes to its first child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingProgress : MonoBehaviour
{
    public static LoadingProgress instance;

    public GameObject showGo;

    private void Awake()
    {
        instance = this;
        showGo.SetActive(false);
    }

    public void ShowPro(string text)
    {
        if (!showGo.activeSelf)
            showGo.SetActive(true);
        showGo.transform.GetComponentInChildren<Text>().text = text;
    }

    public void HidePro()
    {
        showGo.SetActive(false);
    }
}
