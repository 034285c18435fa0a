using UnityEngine;
using UnityEngine.UI;

public class GameData : MonoBehaviour {

    /// <summary>
    /// Filled by Start of whichever GameData runs last.
    /// </summary>
    public static Text aaaa;
    // Use this for initialization
    void Start () {
        aaaa = this.gameObject.GetComponent<Text>();
	}

}
