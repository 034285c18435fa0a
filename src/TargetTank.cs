using UnityEngine;

public class TargetTank : MonoBehaviour {
    /// <summary>
    /// Hides Object.name; Start fills it with the GameObject's name when it is null.
    /// </summary>
    string name;
	// Use this for initialization
	void Start () {
        if(name==null)
        name = this.gameObject.name;
	}

    private void OnEnable()
    {
    }

    // Update is called once per frame
    void Update () {
		
	}
}
