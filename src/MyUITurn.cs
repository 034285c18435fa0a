/*
 * Toggles a group of scene UI objects against a start screen: Start hides the group, and
 * ShowSenceUI sets the group to the given state and StartUI, if set, to the opposite.
 */
using UnityEngine;

public class MyUITurn : MonoBehaviour {

    public static MyUITurn instance;
    // Use this for initialization
    void Start () {
        instance = this;
        for (int i = 0; i < SenceUI.Length; i++)
        {
            SenceUI[i].SetActive(false);
        }
    }

    public void ShowSenceUI(bool show)
    {
        for (int i = 0; i < SenceUI.Length; i++)
        {
            SenceUI[i].SetActive(show);
        }

        if (StartUI != null)
        {
            StartUI.SetActive(!show);
        }
    }
    public GameObject StartUI;
public     GameObject[] SenceUI;
}
