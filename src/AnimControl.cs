/*
 * Drives a tank's firing and driving effects and its engine sound through public methods that set
 * Parent_Effect flags, the time scale and one shared AudioSource. Firing can slow time to
 * TankManager.TimeScal, and when AniTorOr is set the muzzle effects wait in a coroutine until time
 * runs at normal speed again. Moving plays a start clip and then loops a running clip, stopping
 * plays a stop clip, and AnimEffectBack restores time, hides every effect and silences the source.
 */
using System.Collections;
using UnityEngine;

public class AnimControl : MonoBehaviour
{
    public Animator anim;
    public Parent_Effect Parent_E;

    public float Ss;

    [Header("炮弹")]
    public Transform Bullet;

    public bool TimeControl;
    private Coroutine _shoteff;
    public bool AniTorOr;
    private AudioSource source;

    public virtual void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void AnimSetFireShow()
    {
        if (TimeControl)
            Time.timeScale = TankManager.instance.TimeScal;
        AudioManager.Instance.Play(TankManager.instance.FireClip, 1);
        if (Bullet != null)
            Bullet.GetComponent<Bullet>().BeginMove();

        // Only one delayed effect is pending at a time, because a new shot cancels the previous
        // one.
        if (AniTorOr)
        {
            if (_shoteff != null)
                StopCoroutine(_shoteff);
            _shoteff = StartCoroutine(shoteff());
        }
        else
        {
            // Turning the fire effect off and then on again restarts it for each shot.
            Parent_E.SetFire(false);
            Parent_E.SetFire(true);
            Parent_E.SetFire尾气(false);
        }
    }

    private IEnumerator shoteff()
    {
        while (Time.timeScale < 1)
            yield return null;
        Parent_E.SetFire(false);
        Parent_E.SetFire(true);
        Parent_E.SetFire尾气(false);
    }

    public void AnimSetMove()
    {
        Parent_E.SetExhaust(true);
        Parent_E.SetRoad(true);
        Parent_E.SetExhaust01(true);
        MoveClip();
    }

    public void MoveClip()
    {
        StartCoroutine(MusicStart());
    }

    private void OnDisable()
    {
        if (source)
            source.Stop();
    }

    private IEnumerator MusicStart()
    {
        GameObject 定点音源 = new GameObject("定点3D音源");
        定点音源.transform.position = transform.position;
        // The tank keeps one engine source, so a later move event reuses it instead of adding another.
        if (!source)
            source = 定点音源.GetComponent<AudioSource>();
        Destroy(定点音源);
        // A new GameObject carries only a Transform, so the first call reaches this branch and
        // adds a fully 2D source to the tank itself.
        if (!source)
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.spatialBlend = 0;
        }
        if (!source.isPlaying)
        {
            if (!source)
            {
                Debug.LogError("音频出错");
            }
            source.loop = false;
            source.clip = TankManager.instance.StartMoveClip;
            source.Play();
            // WaitForSeconds follows Time.timeScale, so slow motion lengthens this pause before
            // the start clip is polled.
            yield return new WaitForSeconds(2f);
            while (source.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
            source.loop = true;
            source.clip = TankManager.instance.StayMoveClip;
            source.Play();
        }
    }

    public void AnimEffectBack()
    {
        if (Time.timeScale != 1)
            Time.timeScale = 1;
        Parent_E.HidAll(true);
        if (source)
        {
            source.clip = null;
            source.Stop();
        }
    }

    public void AnimStopMove()
    {
        if (source)
        {
            EventManager.Ins.dispatchEvent("Gunstop", null);
            source.loop = false;
            source.clip = TankManager.instance.StopClip;
            source.Play();
        }
    }
}
