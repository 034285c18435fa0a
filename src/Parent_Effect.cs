/*
 * Controls a display model's particle effects and its touch input. The Set methods switch effect
 * groups (fire, exhaust, road dust) on or off and put each group's hierarchy on layer 9; Awake and
 * HidAll use them to start in, or return to, a state with effects off. Each frame Update spins the
 * model slowly when it is not scanning and no finger is down. Move then records the swipe anchor
 * and direction, Rotate turns the model by that direction, and BigSamll scales it with a
 * two-finger pinch along one chosen axis while keeping its proportions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
/// <summary>
/// Axis whose scale is clamped during a pinch; the other axes follow in proportion.
/// </summary>
public enum Vec
{
    X,
    Y,
    Z
}

public class Parent_Effect : MonoBehaviour
{
    public Transform Fire;
    public Transform Exhaust01;
    public Transform Exhaust;
    public Transform Road;
    public Transform Fire尾气;

    public ModelDeal modelDeal;

    public Shader[] shaderS;

    private MeshRenderer[] reS;

    public bool UpDownRotate = false;
    public float ScalSpeed = 1f;
    public Vector3 MinScal;
    public Vector3 MaxScal;

    public Vec LimitShaft;

    Dictionary<string, Shader> DicShader = new Dictionary<string, Shader>();
    List<Material> AllMat = new List<Material>();
    Dictionary<string, Material> DicMat = new Dictionary<string, Material>();
    #region 排气管和引擎火焰功能
    public void SetExhaust01(bool show)
    {
        if (Exhaust01 != null)
        {
            Exhaust01.gameObject.SetActive(show);

            SetLayer(Exhaust01);
        }
    }

    public void SetFire(bool show)
    {
        if (Fire != null)
        {
            Fire.gameObject.SetActive(show);
            SetLayer(Fire);
        }
    }
    public void SetFire尾气(bool show)
    {
        if (Fire尾气 != null)
        {
            Fire尾气.gameObject.SetActive(show);
            SetLayer(Fire尾气);
        }
    }
    /// <summary>
    /// 设置废气效果是否启动的方法
    /// </summary>
    /// <param name="show"></param>
    public void SetExhaust(bool show)
    {
        if (Exhaust != null)
        {
            Exhaust.gameObject.SetActive(show);

            SetLayer(Exhaust);
        }
    }

    /// <summary>
    /// 是否启动坦克的底部轮子灰尘效果
    /// </summary>
    /// <param name="show"></param>
    public void SetRoad(bool show)
    {
        if (Road != null)
        {
            Road.gameObject.SetActive(show);
            SetLayer(Road);
        }
    }
    /// <summary>
    /// 设置图层
    /// </summary>
    /// <param name="go"></param>
    private void SetLayer(Transform go)
    {
        // Includes the group's own transform; with this overload, inactive children are skipped.
        var par = go.GetComponentsInChildren<Transform>();

        for (int i = 0; i < par.Length; i++)
        {
            par[i].gameObject.layer = 9;
        }
    }
    private void Awake()
    {
        // Exhaust is not among the groups hidden here, so it keeps its scene state until
        // SetExhaust is called.
        SetRoad(false);
        SetFire(false);
        SetFire尾气(false);
        SetExhaust01(false);
    }
    /// <summary>
    /// 外部调用关闭效果的方法组合，调用全部关闭
    /// </summary>
    public void HidAll(bool fire = false)
    {
        SetExhaust01(false);
        SetRoad(false);
        // Passing true keeps the fire visible while the other groups are hidden; Exhaust is left
        // as it is.
        if (!fire)
        {
            SetFire(false);
        }

        SetFire尾气(false);
    }
    #endregion

    public static implicit operator bool(Parent_Effect par) { return par != null; }
    private void OnEnable()
    {

        if (Fire != null)
        {
            for (int i = 0; i < Fire.childCount; i++)
            {
                if (Fire.GetChild(i).GetComponent<ParticleSystem>() != null)
                {
                    ceshi(Fire.GetChild(i).GetComponent<ParticleSystem>());
                }
            }

        }
        if (Exhaust01 != null)
        {
            for (int i = 0; i < Exhaust01.childCount; i++)
            {
                if (Exhaust01.GetChild(i).GetComponent<ParticleSystem>() != null)
                {
                    ceshi(Exhaust01.GetChild(i).GetComponent<ParticleSystem>());
                }
            }

        }
        if (Exhaust != null)
        {
            for (int i = 0; i < Exhaust.childCount; i++)
            {
                if (Exhaust.GetChild(i).GetComponent<ParticleSystem>() != null)
                {
                    ceshi(Exhaust.GetChild(i).GetComponent<ParticleSystem>());
                }
            }

        }
        if (Road != null)
        {
            for (int i = 0; i < Road.childCount; i++)
            {
                if (Road.GetChild(i).GetComponent<ParticleSystem>() != null)
                {
                    ceshi(Road.GetChild(i).GetComponent<ParticleSystem>());
                }
            }
        }
    }


    /// <summary>
    /// Recurses depth-first only through children that have a ParticleSystem; a child without one
    /// ends the descent on that branch.
    /// </summary>
    private void ceshi(ParticleSystem par)
    {
        if (par.transform.childCount != 0)
        {

            for (int i = 0; i < par.transform.childCount; i++)
            {
                if (par.transform.GetChild(i).GetComponent<ParticleSystem>() != null)
                {
                    ceshi(par.transform.GetChild(i).GetComponent<ParticleSystem>());
                }
            }
        }
    }

    void GetRen()
    {
        // The true argument includes inactive renderers. Materials are keyed by name, so the first
        // material seen with a given name is kept and later ones with that name are skipped.
        // Shaders are then collected by name in the same way from the kept materials.
        reS = GetComponentsInChildren<MeshRenderer>(true);
        for (int i = 0; i < reS.Length; i++)
        {

            AllMat = reS[i].materials.ToList<Material>();
            for (int a = 0; a < AllMat.Count; a++)
            {
                if (!DicMat.ContainsKey(AllMat[a].name))
                {
                    DicMat.Add(AllMat[a].name, AllMat[a]);
                    Debug.Log(AllMat[a].name + "                 材质的名字");
                }
            }


        }
        foreach (var item in DicMat)
        {
            if (!DicShader.ContainsKey(item.Value.shader.name))
            {
                DicShader.Add(item.Value.shader.name, item.Value.shader);
                Debug.Log(item.Value.shader.name + "                  Shader的名字");
            }
        }

    }


    private Vector3 Normal;
    private void Start()
    {
        // Normal keeps the direction of the starting scale; BigSamll multiplies it by a length so
        // all axes keep their ratios.
        Normal = transform.localScale.normalized;
        DateTime time = DateTime.Now;
        float HPdegree = (((time.Hour * 60) + time.Minute) / 1440) * 360;
        Debug.Log("HPdegree = " + HPdegree);
        transform.Rotate(0, 0, -HPdegree, Space.Self);
        // Clearing Suosi here allows swipe rotation in Rotate.
        HeiBanData.Data.Suosi=false;
    }
    private bool _stop = false;

    private void Update()
    {

        // Any finger on screen pauses the automatic spin below.
        if(Input.touchCount>0)
        {
            _stop = true;
        }
        else
        {
            _stop = false;
        }
        if (!HeiBanData.Data.SaoMiao&& !_stop)
        {
            // Spins 60 degrees per second about Y; because it uses Time.deltaTime, it slows when
            // Time.timeScale is lowered.
            transform.Rotate(0, -60f*Time.deltaTime, 0);
        }
        // Move must run before Rotate because it refreshes dir, which Rotate reads.
        Move();
        Rotate();
        BigSamll();
    }

    private void Rotate()
    {
        if (HeiBanData.Data.Suosi)
        {
            return;
        }
        if (Input.touchCount != 1)
        {
            return;
        }
        // The speed stays fixed while the finger is past the threshold and does not grow with
        // swipe length. A right swipe turns at -90 degrees per second and a left swipe at +90.
        if (dir == SlideDir.right)
        {
            transform.Rotate(0, -90f * Time.deltaTime, 0);

        }
        else if (dir == SlideDir.left)
        {
            transform.Rotate(0, 90f * Time.deltaTime, 0);
        }
    }

    private bool anxia = false;
    private Vector3 TouchPosition;

    private void Move()
    {
        if (Input.touchCount > 0)
        {
            // The anchor is taken on the first frame a touch is seen and kept until every finger
            // lifts; Input.mousePosition serves as the pointer position.
            if (!anxia)
            {
                anxia = true;
                TouchPosition = Input.mousePosition;
            }
            CheckDir();
        }

        if (Input.touchCount <= 0)
        {

            anxia = false;
        }
    }


    private SlideDir dir;
    SlideDir CheckDir()
    {
        Vector2 b = Input.mousePosition - TouchPosition;
        // Only the horizontal offset counts, with a 100-pixel dead zone. An anchor at x 500 and a
        // pointer at x 380 give -120, so left; a pointer at x 430 gives -70, so nullpoint and no
        // rotation.
        if (Mathf.Abs(b.x) > 100)
        {
            if (b.x < 0)
            {
                //方块需要向左移动
                dir = SlideDir.left;
            }
            else
            {
                //方块需要向右移动
                dir = SlideDir.right;
            }
        }
        if (Mathf.Abs(b.x) <= 100)
        {
            dir = SlideDir.nullpoint;
        }
        return dir;
    }

    float dis1;
    private float Set;
    void BigSamll()
	{
		
		if (Input.touchCount!=2)
		{
			return;
		}
        Touch touch01=Input.GetTouch(0);
		Touch touch02=Input.GetTouch(1);
		// When the second finger lands, the distance between the fingers becomes the baseline and
		// nothing is scaled that frame.
		if (touch02.phase==TouchPhase.Began)
		{
            dis1 = Vector3.Distance(touch01.position, touch02.position);
			return;
		}
		float x=Vector3.Distance(touch01.position,touch02.position);
        // dis1 changes from the last distance to this frame's change times 0.01: going from 200 to
        // 250 pixels gives 0.5.
        dis1 = (x - dis1) * 0.01f;

        switch (LimitShaft)
        {
            case Vec.X:
                Set = transform.localScale.x;
                Set += dis1 * ScalSpeed;
                // The X case clamps at a fixed minimum of 0.5, while Y and Z use MinScal.
                Set = Mathf.Clamp(Set, 0.5f, MaxScal.x);
                // Dividing by the axis's share of Normal makes that axis land exactly on the
                // clamped value. A scale of (1,1,1) gives Normal about 0.577 on each axis, so Set
                // 1.5 becomes about 2.598 and the new scale is (1.5,1.5,1.5).
                Set = Set / Normal.x;
                break;
            case Vec.Y:
                Set = transform.localScale.y;
                Set += dis1 * ScalSpeed;
                Set = Mathf.Clamp(Set, MinScal.y, MaxScal.y);
                Set = Set / Normal.y;
                break;
            case Vec.Z:
                Set = transform.localScale.z;
                Set += dis1 * ScalSpeed;
                Set = Mathf.Clamp(Set, MinScal.z, MaxScal.z);
                Set = Set / Normal.z;
                break;
        }
        transform.localScale = Normal * Set;
        // Storing the raw distance means the next frame applies only the further change.
        dis1 = x;


    }
}
