/*
 * Lets the user drag one part of a model with the mouse and snaps it back into place when it is
 * dropped near its recorded home position. Init records the home parent, local pose and world
 * position; BackResect hands over the ModelDeal, resets the flags and puts the part back under its
 * home parent. Dropping it close enough, or touching its parent's trigger there, runs MoveTo,
 * which restores the pose, reports Pzid to the ModelDeal, hides the part and plays the assembly
 * sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PartMove : MonoBehaviour
{
    public Camera cam;
    private float DisZ;
    public int Pzid;
    private Vector3 LocalPos;
    private Vector3 OldPos;
    private Quaternion LocalQua;

    public Vector2 localScreenScal;
    public GameObject FEnjiaVe;
    Coroutine corOu;
    Coroutine Corou2;
    [HideInInspector]
    public Transform OldParent;
    ModelDeal modelDeal;
    /// <summary>
    /// Stays false until Init or BackResect runs, so Update does nothing before either.
    /// </summary>
    bool _star = false;
    bool jinguo;
    bool Follow=true;

    //销毁
    public void BackResect(ModelDeal deal)
    {
        // MoveTo later reports to this ModelDeal, and only this method assigns it.
        modelDeal = deal;
        transform.SetParent(OldParent);
        if (corOu != null)
        {
            StopCoroutine(corOu);
        }

        if (Corou2 != null)
        {
            StopCoroutine(Corou2);
        }
        jinguo = false;
        corOu = null;
        Corou2 = null;
        Follow = true;
        var box = gameObject.GetComponent<BoxCollider>();
        if (box)
        {
            box.enabled = true;
        }
        _star = true;
    }

    void Start()
    {
    }

    //初始化
    public void Init()
    {
        // These form the home pose that MoveTo restores and the position the drop distance is
        // measured from.
        OldParent = transform.parent;
        LocalPos = transform.localPosition;
        OldPos = transform.position;
        LocalQua = transform.localRotation;

        var box = gameObject.GetComponent<BoxCollider>();
        if (box)
        {
            box.enabled = true;
        }
        _star = true;
    }

    // Update is called once per frame
    void Update()
    {
            if (!_star)            
                return;
            // After the first snap to FEnjiaVe, jinguo stays true, so this runs once until
            // BackResect clears it.
            if (Follow&&Corou2 == null&&!jinguo)
            {
                jinguo = !jinguo;
                Debug.Log("这个对象的名字+          "+transform.name);
                transform.position = FEnjiaVe.transform.position;
            }

            if (!Follow&&Corou2!=null)
            {
                StopCoroutine(Corou2);
            }
    }

    //鼠标经过
    private void OnMouseEnter()
    {
        HeiBanData.Data.Suosi = true;

        if (corOu != null)
            return;
        // Hovering turns Follow off so Update no longer snaps the part; the inverse of the
        // camera's pose then puts the part in camera space, whose z is its depth in front of the
        // camera.
        Follow = false;
         Matrix4x4 cameraMatrix = Matrix4x4.TRS(cam.transform.position, cam.transform.rotation, Vector3.one);
        var _screenPoint = cameraMatrix.inverse.MultiplyPoint3x4(transform.position);
        DisZ = _screenPoint.z;
    }

    //鼠标
    private void OnMouseDrag()
    {
                HeiBanData.Data.Suosi = true;
        if (corOu != null)
            return;
        var mousePos = Input.mousePosition;
            mousePos.z = DisZ;
            // ScreenToWorldPoint reads z as distance from the camera, so the part moves in a plane
            // at the depth found on hover.
            transform.position = cam.ScreenToWorldPoint(mousePos);
    }

    //鼠标抬起
    private void OnMouseUp()
    {
        HeiBanData.Data.Suosi = false;

        // A part dropped 0.15 units from the world position Init recorded counts as home and one
        // at 0.25 does not; the two named parts allow up to 1 instead.
        float dis =0.2f;
        if(gameObject.name=="T34_lunzi07"||gameObject.name=="T34_paoguan")
        {
            dis=1f;
        }
        if (Vector3.Distance(OldPos, transform.position) < dis)
        {
            MoveTo();
        }
    }

    //碰撞到自己的父子
    private void OnTriggerEnter(Collider other)
    {
        HeiBanData.Data.Suosi = false;
        float dis = 0.2f;
        if (gameObject.name == "T34_lunzi07" || gameObject.name == "T34_paoguan")
        {
            dis = 1f;
        }
        if (Vector3.Distance(OldPos, transform.position) < dis)
        {
            // Only contact with the part's own parent's collider counts.
            if (transform.parent==other.transform )
            {
                MoveTo();
            }
        }
    }

    //计算物体运动到父类中
    void MoveTo()
    {
        var box = gameObject.GetComponent<BoxCollider>();
        if (box)
        {
            box.enabled = false;
        }
        transform.SetParent(OldParent);
        Debug.Log("结束");
        transform.localPosition = LocalPos;
        transform.localRotation = LocalQua;
        modelDeal.CombinationOne(Pzid);
        transform.gameObject.SetActive(false);
        // Creates an object just for the assembly sound, destroyed once it has played; spatialBlend 0
        // plays it as 2D, so the position has no effect on volume.
        GameObject d = new GameObject("定点3D音源");
        d.transform.position = this.transform.position;
        var yy = d.AddComponent<AudioSource>();
        yy.loop = false;
        yy.clip = TankManager.instance.ZuzhuangClip;
        yy.spatialBlend = 0;
        yy.Play();
        Destroy(d, yy.clip.length);
    }

    /// <summary>
    /// 深度计
    /// </summary>
    /// <returns></returns>
    IEnumerator FollowScreen()
    {
        yield return new WaitForSeconds(0.5f);
        float fileView = 0;
        float height = Screen.height * localScreenScal.y;
        float width = Screen.width * localScreenScal.x;
        while (true)
        {
            float sd = cam.fieldOfView;
            // fileView starts at 0, so the first pass computes depth and sizes; after that they
            // are recomputed only when the camera's field of view changes.
            if (fileView != sd)
            {
                fileView = sd;
                height = Screen.height * localScreenScal.y;
                width = Screen.width * localScreenScal.x;
                Matrix4x4 cameraMatrix = Matrix4x4.TRS(cam.transform.position, cam.transform.rotation, Vector3.one);
                Vector3 kk = transform.position;
                kk.z = 10;
                var _screenPoint = cameraMatrix.inverse.MultiplyPoint3x4(kk);
                DisZ = _screenPoint.z;
            }
            var pos = cam.ScreenToWorldPoint(new Vector3(width, height, DisZ));
            transform.position = FEnjiaVe.transform.position;
            yield return new WaitForFixedUpdate();
        }
    }

    public static implicit operator bool(PartMove mo)
    {
        // Uses UnityEngine.Object's comparison, so a destroyed part converts to false as well as a
        // null reference.
        return mo != null;
    }
}
