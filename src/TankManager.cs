/*
 * Keeps the tank models for the app: it tracks which tank packages are on disk, refreshes the file
 * list panel, and loads a tank's models from its asset bundles on first request. LocalTank and
 * Loading.TankLocalDic hold the packages found under persistentDataPath/AB/, and AllGO caches each
 * created model by tank Id so later requests only reactivate it. HasModel holds parent objects
 * carrying Vuforia trackable handlers for models placed on targets. Both loaders set up the
 * model's ModelDeal, then call its Start and Init.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class TankManager : MonoBehaviour
{
    public static TankManager instance;
    public Dictionary<int, Data> LocalTank = new Dictionary<int, Data>();
    public Dictionary<int, GameObject> AllGO = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> HasModel = new Dictionary<int, GameObject>();
    public string ABPath;
    public FilePancel filePanel;
    //坦克上的动画速度
    public float AnimSpeed = 1.5f;
    //判断距离
    public float Dis = 1f;
    public float Speed = 1.5f;
    public bool GoFind = true;
    public float TimeScal = 0.1f;
    string AbPath;

    //是否是在场景二
    public bool SenceData = false;

    public AudioClip FireClip;//开火
    public AudioClip StartMoveClip;//行走
    public AudioClip StayMoveClip;//静止状态下转动炮塔和炮管
    public AudioClip StopClip;//运动中停止
    public AudioClip ZuzhuangClip;//组装
    public AudioClip XuanzhuanClip;//旋转

    public Data ThisData;
    public Camera cam;
    public GameObject CreatParent;
    ModelDeal modelDeal;
    private void Awake()
    {
        instance = this;
        // With SenceData set, only the instance is published; ABPath and LocalTank are left as
        // they are.
        if (SenceData)
        {

            return;
        }
        ABPath = Application.persistentDataPath + "/AB/";
        // Loading's dictionaries are static, so the data is read only while they are still empty.
        if (Loading.TankDataDic.Count < 1)
        {
            Loading.LoadTanKeData();
        }

        if (Loading.TankLocalDic.Count < 1)
        {
            Loading.LoadLocalABPath();
        }
        else if (LocalTank.Count < Loading.TankLocalDic.Count)
        {
            foreach (var item in Loading.TankLocalDic)
            {
                if (!LocalTank.ContainsKey(item.Key))
                {
                    LocalTank.Add(item.Key, item.Value);
                }
            }
            filePanel.MianbanCHang();
        }
    }

    public void LoadAll()
    {
        // Rescans when ABPath is missing, when the number of folders under it differs from the known
        // packages, or when none are known.
        if (!Directory.Exists(ABPath) || LocalTank.Count != Directory.GetDirectories(ABPath).Length || LocalTank.Count == 0)
        {
            //判断应该加载部分
            LoadContain(ABPath);
        }
    }

    //加载文件内的AB包
    void LoadContain(string Dirpath)
    {
        if (Directory.Exists(Dirpath))
        {
            string[] dirs = Directory.GetDirectories(Dirpath);
            for (int i = 0; i < dirs.Length; i++)
            {
                // Each subfolder path is turned into tank data through Loading.BackName and
                // Loading.BackData; Ids already known are skipped, so a rescan adds only new
                // packages.
                Data data = Loading.BackData(Loading.BackName(dirs[i]));

                if (!LocalTank.ContainsKey(data.Id))
                {
                    LocalTank.Add(data.Id, data);
                    if (!Loading.TankLocalDic.ContainsKey(data.Id))
                    {
                        Loading.TankLocalDic.Add(data.Id, data);
                    }
                }
            }
            filePanel.MianbanCHang();
        }
    }

    /// <summary>
    /// 通过传递Data的模型地址来创建模型
    /// </summary>
    /// <param name="da"></param>
    public void CreatModel(Data da)
    {
        ThisData = da;
        // ThisData is set before the coroutine starts, so HidGo can hide this tank's model.
        StartCoroutine(ShowTarget(da));
    }


    public IEnumerator ShowTarget(Data da)
    {
        yield return null;
        if (AllGO.ContainsKey(da.Id))
        {
            AllGO[da.Id].SetActive(true);
        }
        else
        {
            // Bundle files sit in a folder named after AbName plus Path, and only files ending in
            // .tag are loaded as bundles.
            AbPath = Application.persistentDataPath + "/AB/" + da.AbName + "Path//";
            string[] abs = Directory.GetFiles(AbPath);
            for (int i = 0; i < abs.Length; i++)
            {
                if (abs[i].EndsWith(".tag"))
                {
                    AssetBundle assetBundle = AssetBundle.LoadFromFile(abs[i]);
                    Object[] t = assetBundle.LoadAllAssets();
                    for (int j = 0; j < t.Length; j++)
                    {
                        GameObject TK = Instantiate((GameObject)t[j], CreatParent.transform);
                        Transform[] her = TK.GetComponentsInChildren<Transform>();
                        foreach (Transform item in her)
                        {
                            item.gameObject.layer = 9;
                        }
                        // Runs on the bundle asset; the instance's renderers share the same
                        // Material objects, so the reassigned shaders apply to it too.
                        ResetShader(t[j]);
                        modelDeal = TK.GetComponent<Parent_Effect>().modelDeal;
                        modelDeal.ModelData = da;
                        modelDeal.cam = cam;
                        // The created model is cached by tank Id, so the next request for this
                        // tank only reactivates it.
                        AllGO.Add(da.Id, TK);
                        TK.transform.localPosition = Vector3.zero;
                        TK.transform.localScale = Vector3.one;
                        TK.transform.localRotation = Quaternion.identity;
                    }
                    // Unload(false) frees the bundle but keeps the loaded assets and the instances
                    // made from them.
                    assetBundle.Unload(false);
                }
            }
        }
        // Start and Init run on every request, whether the model was just built or reactivated
        // from AllGO.
        AllGO[da.Id].GetComponent<Parent_Effect>().modelDeal.Start();
        AllGO[da.Id].GetComponent<Parent_Effect>().modelDeal.Init();
        MyUITurn.instance.ShowSenceUI(true);
        RightDeal.instance.ThisData = da;
    }




    /// <summary>
    /// 重载Shader
    /// </summary>
    /// <param name="obj"></param>
    public static void ResetShader(UnityEngine.Object obj)
    {
        // Looks each material's shader up again by name through Shader.Find and reassigns it when
        // found, so bundle materials use the shader present in the running build; null materials
        // and names not found are left as they are.
        List<Material> allMats = new List<Material>();
        allMats.Clear();
        if (obj is Material)
        {
            var mat = obj as Material;
            allMats.Add(mat);
        }
        else if (obj is GameObject)
        {
            var go = obj as GameObject;
            var renderers = go.GetComponentsInChildren<Renderer>();
            if (renderers != null)
            {
                foreach (var renderer in renderers)
                {
                    var materials = renderer.sharedMaterials;

                    foreach (var mat in materials)
                    {
                        allMats.Add(mat);
                    }
                }
            }
        }

        for (int i = 0; i < allMats.Count; i++)
        {
            var mat = allMats[i];
            if (null == mat)
                continue;

            var oldShaderName = mat.shader.name;
            var shader = Shader.Find(oldShaderName);
            if (shader != null)
                mat.shader = shader;
        }
    }


    public void HidGo()
    {


        // Hides only the model of the tank last stored in ThisData, and does nothing if that model
        // was never built.
        if (AllGO.ContainsKey(ThisData.Id))
        {
            AllGO[ThisData.Id].SetActive(false);
        }

    }





    //加载多个看板
    public void CreatSet(int id, bool creat = false)
    {
        Debug.Log("开始加载已经存在的模型");
        CreatGO(id, creat);
    }

    //创建已在字典中存在的模型
    //加载单个模型内的子模型
    void CreatGO(int modelId, bool creat)
    {
        // Only tanks with a parent registered in HasModel are handled; any other Id only logs.
        if (HasModel.ContainsKey(modelId))
        {
            // The model is built once per Id from its .tag bundles under the HasModel parent;
            // later calls reuse it from AllGO.
            if (!AllGO.ContainsKey(modelId))
            {
                ThisData = Loading.BackData(modelId);
                AbPath = Application.persistentDataPath + "/AB/" + ThisData.AbName + "Path/";
                string[] abs = Directory.GetFiles(AbPath);
                for (int i = 0; i < abs.Length; i++)
                {
                    if (abs[i].EndsWith(".tag"))
                    {
                        AssetBundle assetBundle = AssetBundle.LoadFromFile(abs[i]);
                        Object[] t = assetBundle.LoadAllAssets();
                        for (int j = 0; j < t.Length; j++)
                        {
                            GameObject TK = Instantiate((GameObject)t[j], HasModel[modelId].transform);
                            TK.transform.localPosition = Vector3.zero;
                            TK.transform.localRotation = Quaternion.identity;
                            modelDeal = TK.GetComponent<Parent_Effect>().modelDeal;
                            modelDeal.ModelData = ThisData;
                            modelDeal.cam = cam;
                            AllGO.Add(ThisData.Id, TK);
                        }
                        assetBundle.Unload(false);
                    }
                }
                // Divides the target's scale by 4 once, when its model is created.
                HasModel[modelId].transform.localScale = HasModel[modelId].transform.localScale / 4;
            }
            // RightDeal gets the tank's data on every call, even when the model already existed.
            RightDeal.instance.ThisData = Loading.BackData(modelId);
            HasModel[modelId].transform.GetComponent<Vuforia.DefaultTrackableEventHandler>().OnEnd(creat);
            AllGO[modelId].GetComponent<Parent_Effect>().modelDeal.Start();
            AllGO[modelId].GetComponent<Parent_Effect>().modelDeal.Init();
        }
        else
        {
            Debug.Log("中转出问题");
        }
    }
}
