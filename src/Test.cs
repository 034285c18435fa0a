/*
 * Debug keyboard hooks. K initialises the Vuforia camera with the default direction and starts it,
 * and G stops it and then deinitialises it in reverse order. T slows game time to 0.2, which
 * EnterPanel.Back resets to 1.
 */
using UnityEngine;
using Vuforia;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class test : MonoBehaviour {
    public Text text;
    Animator anim;
	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_DEFAULT);
            CameraDevice.Instance.Start();
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            CameraDevice.Instance.Stop();
            CameraDevice.Instance.Deinit();
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            Time.timeScale = 0.2f;
        }
    }
}
