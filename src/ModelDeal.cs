/*
 * Controls a model that can be taken apart and put back together, built on AnimControl. On start
 * it registers with EnterPanel. Depending on HeiBanData.Data.SaoMiao and ModelData.CanResolve, it
 * either shows a wireframe with the parts hidden or sets the panel buttons for the whole model.
 * Zuzhaung activates each part in tranS and gives it a PartMove. Each call to CombinationOne
 * counts one assembled part, and when the count reaches the number of parts the full model
 * replaces the wireframe. ResectModel returns everything to the taken-apart state.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModelDeal : AnimControl
{
    [SerializeField]
    public bool AnNiu = false;
    /// <summary>
    /// 里面存放是模型的数据，可以进行扫描之后书否能解析出来
    /// </summary>
    public Data ModelData;
    /// <summary>
    /// 用来控制被分开的零件，需要控制的零件全部挂载到这个上面，模型数量扫描启动
    /// </summary>
    public Transform[] tranS;
    /// <summary>
    /// 地面的标识，不用的时候可以移除
    /// </summary>
    public GameObject[] tranSve;
    /// <summary>
    /// 给移动零件使用的摄像机，主要是处理零件从上到下的一个逻辑
    /// </summary>
    public Camera cam;

    /// <summary>
    /// 组合时的次数判断
    /// </summary>
    public int CombinationCount = 0;
    /// <summary>
    /// 开火动画会随机在几个动画进行，
    /// 随机动画的时候数值没有问题
    /// 制定动画的时候数值要改为0
    /// </summary>
    [Header("开火动画数量")]
    public int FireCount=1;
    [HideInInspector]
    public int FireStart;

    public GameObject LineModel;

    private PartMove part;

    public GameObject[] AllHide;

    /// <summary>
    /// 语音播放的时候隐藏的物体
    /// </summary>
    public GameObject Yuyin;

    private List<PartMove> partList = new List<PartMove>();

    public override void Start()
    {
        Init();
        base.Start();
    }
    public void Init()
    {
        InitState();
    }

    void InitState()
    {
        EnterPanel.instance.Target = this;
        CombinationCount = 0;
        // Outside scan mode the model is never treated as resolvable, so the else branch below
        // runs.
        if (!HeiBanData.Data.SaoMiao)
        {
            ModelData.CanResolve = false;
        }
        if (HeiBanData.Data.SaoMiao)
        {
            // Turning Yuyin off and then on, when it was active, makes Unity run its OnDisable and
            // OnEnable again.
            if (Yuyin)
                Yuyin.SetActive(false);
            if (Yuyin)
                Yuyin.SetActive(true);
        }
        else
        {
            if (Yuyin)
                Yuyin.SetActive(false);
        }



        // Without a LineModel the method returns here and skips the exhaust, reset button and
        // ResectModel steps.
        if (ModelData.CanResolve)
        {
            if (LineModel)
            {
                SetModel(false);
            }
            else
            {
                return;
            }
            Parent_E.SetExhaust(false);
            EnterPanel.instance.ResectButon.interactable = true;
            ResectModel();
        }
        else
        {
            // Outside scan mode every part is hidden, and each part index is sent to TankChange
            // with false if that component is present.
            if (!HeiBanData.Data.SaoMiao)
            {
                EnterPanel.instance.SetButton(false);
                var a = this.gameObject.GetComponent<TankChange>();
                if (a)
                {
                    for (int i = 0; i < tranS.Length; i++)
                    {
                        a.ChangeId(i, false);
                    }
                }
                for (int i = 0; i < tranS.Length; i++)
                {
                    tranS[i].gameObject.SetActive(false);
                }
            }
            else
            {
                EnterPanel.instance.SetButton(!AnNiu);

            }


            EnterPanel.instance.MoveButon.interactable = true;
            EnterPanel.instance.FireButon.interactable = true;
            EnterPanel.instance.ResectButon.interactable = false;
        }
    }
    /// <summary>
    /// 线框和模型之间的切换
    /// </summary>
    /// <param name="ShowModel"></param>
    void SetModel(bool ShowModel)
    {
        if (LineModel)
        {
            // The wireframe and the AllHide objects are always set to opposite states; null slots
            // in AllHide are skipped.
            LineModel.SetActive(!ShowModel);
        }
        for (int a = 0; a < AllHide.Length; a++)
        {
            if (AllHide[a])
            {
                AllHide[a].SetActive(ShowModel);
            }
        }
    }
    public void DealParent()
    {
        for (int i = 0; i < tranS.Length; i++)
        {
            tranS[i].SetParent(transform);

        }
    }

    public void ResectModel()
    {
        if (ModelData.CanResolve)
        {
            EnterPanel.instance.SetButton(false);
            EnterPanel.instance.ZhuHuanBtnChang(1);
            EnterPanel.instance.YinPinChange(false);
        }
        else
        {
            EnterPanel.instance.ZhuHuanBtnChang(0);
            EnterPanel.instance.SetButton(!AnNiu);
            EnterPanel.instance.YinPinChange(true);
        }
        var a = this.gameObject.GetComponent<TankChange>();
        if (a != null)
        {
            a.BackResect(this);
        }
        // Parts are hidden and CombinationCount is zeroed so the next assembly starts counting
        // from scratch.
        for (int i = 0; i < tranS.Length; i++)
        {
            tranS[i].gameObject.SetActive(false);
        }
        SetModel(false);
        CombinationCount = 0;
        AnimEffectBack();
    }
    public void YinPinPlay()
    {
        Debug.Log("播放语音按钮");
        var ab = GetComponent<ARTKJieShaoAudio>();
        if (ab)
        {
            Debug.Log("播放语音");
            ab.AudioPlay();
        }
    }

    /// <summary>
    /// 调取换装皮肤的，以后有需要可以激活
    /// </summary>
    public void HuanZHuang()
    {
        var huanzhuang = this.gameObject.GetComponent<TankChange>();
        if (huanzhuang != null)
        {
            huanzhuang.CHangeTieTU();
        }
    }

    /// <summary>
    /// 激活模型组装
    /// </summary>
    public void Zuzhaung()
    {
        // tranSve is read with the same index, so it needs at least as many entries as tranS. A
        // PartMove already on a part is reused instead of adding a second one, and each part gets
        // its index as Pzid.
        for (int i = 0; i < tranS.Length; i++)
        {
            tranS[i].gameObject.SetActive(true);
            if (tranS[i].GetComponent<PartMove>())
            {
                part = tranS[i].GetComponent<PartMove>();

            }
            else
            {

                part = tranS[i].gameObject.AddComponent<PartMove>();
            }
            part.cam = cam;
            part.FEnjiaVe = tranSve[i];
            part.Pzid = i;
            part.Init();
            part.BackResect(this);
            tranS[i].SetParent(transform);
        }

    }
    /// <summary>
    /// 使用移动动画
    /// </summary>
    public void SetAnimtorMove()
    {
        if (anim != null)
        {
            // Move starts only from the "Stay" clip on layer 0; SetAnimtorFire checks the same, so
            // the two animations do not overlap.
            if (anim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Stay")
            {
                anim.SetTrigger("Move");
                AnimSetMove();
            }
        }
    }
    /// <summary>
    /// 使用开火动画，开火动画，移动动画之间存在互斥关系也需要处理
    /// </summary>
    public void SetAnimtorFire()
    {
        if (anim != null)
        {
            Debug.Log("开火动画");
            if (anim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "Stay")
            {
                // Random.Range with ints leaves out the upper bound. FireStart 0 with FireCount 3
                // picks 0, 1 or 2 and sets trigger "Fire00", "Fire01" or "Fire02". With FireStart
                // 0 and FireCount 1 the result is always 0. Only index 1 also plays the turning
                // sound and calls AnimSetMove.
                int i = UnityEngine.Random.Range(FireStart, FireCount);
                if (FireCount == 1)
                {
                    Audiobo();
                }

                anim.SetTrigger("Fire0" + i.ToString());
                if (i == 1)
                {
                    Audiobo();
                    AnimSetMove();
                }
            }
        }

    }
    void Audiobo()
    {
        // The temporary source is destroyed once its clip has played; spatialBlend 0 makes it play
        // as 2D even though it is positioned.
        GameObject soundObject = new GameObject("定点3D音源");
        soundObject.transform.position = transform.position;
        var tan = soundObject.AddComponent<AudioSource>();
        tan.loop = false;
        tan.clip = TankManager.instance.XuanzhuanClip;
        tan.spatialBlend = 0;
        tan.Play();
        Destroy(soundObject, tan.clip.length);

    }

    /// <summary>
    /// 组合数量判断加一
    /// </summary>
    public void CombinationOne(int id)
    {
        // Counts calls, not distinct ids, so a part that reports twice counts twice; the
        // TankChange component must exist here. With four parts in tranS, the fourth call switches
        // the panel to its assembled state, shows the full model and resets the counter.
        CombinationCount++;
        TankChange a = this.gameObject.GetComponent<TankChange>();
        a.ChangeId(id, false);
        Debug.Log("已经进来         " + CombinationCount);
        Debug.Log("youduo         " + tranS.Length);
        if (CombinationCount >= tranS.Length)
        {

            Debug.Log("这个输出是组合一次调用！");
            EnterPanel.instance.CombinationState();
            EnterPanel.instance.SetButton(true);
            EnterPanel.instance.ZhuHuanBtnChang(2);
            EnterPanel.instance.YinPinChange(true);
            SetModel(true);
            CombinationCount = 0;
        }
    }
    /// <summary>
    /// 方便调用，封装成bool
    /// </summary>
    /// <param name="deal"></param>
    public static implicit operator bool(ModelDeal deal)
    {
        // Lets callers write if (deal). The comparison uses Unity's object equality, so a
        // destroyed component also counts as false.
        return deal != null;
    }
}
