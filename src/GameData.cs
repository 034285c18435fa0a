/*
 * Exposes this object's Text component through a static field from Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameData : MonoBehaviour {

    public static Text text;
    // Use this for initialization
    void Start () {
        text = this.gameObject.GetComponent<Text>();
	}

}
