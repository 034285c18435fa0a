/*
 * Fires a shell. BeginMove plays a firing sound and shows the child effects and the Other
 * renderers. It then either sends an Animator-driven object forward or plays a legacy "Fire"
 * animation in slow motion. Update moves the object each frame. Once it has travelled far enough,
 * or the animation is 30% through, Update puts it back at its cached pose under its first parent
 * and resets speed, time scale and effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{

    private Animator anim;
    private Animation animation;
    public List<GameObject> ALList = new List<GameObject>();
    private bool Finish = true;
    private float speedFactor = 0.01f;
    public Renderer[] Other;
    public ModelDeal ModelDeal;

    public bool Moveing = false;

    private Vector3 StartPos;
    private Vector3 worldPos;
    private Transform parent;
    private Quaternion Qua;
    // Start is called before the first frame update
    void Start()
    {
        // The first parent and local pose are cached here so the reset in Update can restore them
        // exactly.
        parent = transform.parent;
        Qua = transform.localRotation;
        StartPos = transform.localPosition;
        anim = GetComponent<Animator>();
        animation = GetComponent<Animation>();
        for (int i = 0; i < transform.childCount; i++)
        {
            ALList.Add(transform.GetChild(i).gameObject);
        }
        foreach (var item in ALList)
        {
            item.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            BeginMove();
        }
        if (Moveing && anim)
        {
            // Moves a fixed step each frame along the forward axis, scaled by the root's X scale
            // so the travel distance grows with the model's size.
            transform.Translate(transform.forward * TankManager.instance.Speed * speedFactor*transform.root.localScale.x, Space.World);

        }

        // Finish makes this run once per shot. The Other renderers hide when the object is more
        // than 0.27 times the root scale from where it fired, for example 0.54 units at scale 2.
        if (Vector3.Distance(transform.position, worldPos) > 0.27f*transform.root.localScale.x && !Finish)
        {
            Finish = true;
            foreach (var item in Other)
            {
                item.enabled = false;
            }
        }
        // Resets when the distance is more than twice TankManager.instance.Dis times the root
        // scale (Dis 0.5 at scale 2 gives 2 units), or when the legacy Fire animation is past 0.3
        // of its length. worldPos is set to the restored position at the end, so the distance
        // reads zero until the next shot.
        if (Vector3.Distance(transform.position, worldPos) > TankManager.instance.Dis * transform.root.localScale.x * 2 || (animation && animation["Fire"].normalizedTime > 0.3f))
        {
            Debug.Log("进入正常位置");
            Moveing = false;
            transform.SetParent(parent);
            transform.localPosition = StartPos;
            transform.localRotation = Qua;
            if (anim)
            {
                anim.speed = 1f;
            }

            Time.timeScale = 1f;
            foreach (var item in ALList)
            {

                item.SetActive(false);
            }
            if (animation)
            {
                HeiBanData.Data.TankChange.PaoKouAh(1f);
            }
            worldPos = transform.position;
        }
    }
    /// <summary>
    /// 开始开火
    /// </summary>
    public void BeginMove()
    {
        GameObject a = new GameObject();
        a.transform.position = this.gameObject.transform.position;
        AudioManager.Instance.Play(a,TankManager.instance.FireClip,1,100,true);
        speedFactor = 0.01f;
        Finish = false;

        worldPos = transform.position;
        Moveing = true;
        if (anim)
        {
            anim.speed = TankManager.instance.AnimSpeed;
            anim.SetTrigger("Fire");
        }
        if (animation)
        {
            // Slow motion for the legacy animation path; the reset in Update sets timeScale back
            // to 1.
            Time.timeScale = 0.1f;
            animation.Play("Fire");
            HeiBanData.Data.TankChange.PaoKouAh(0.3f);
        }


        foreach (var item in ALList)
        {
            item.SetActive(true);
        }
        foreach (var item in Other)
        {
            item.enabled = true;
        }

    }
}
