/*
 * Controls a tank model split into parts. Tankemas (outer) and Tankemas2 (inner) share the same
 * part index. ChangeId switches which set is visible. Change swaps outer materials for an outline
 * shader, keeping the originals in OldMata, or puts the originals back. ChangeCol sets the outline
 * colour and limits colliders to one part. CHangeTieTU cycles the inner parts through three
 * texture sets. Start registers this object in HeiBanData so PZUI can call it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 变换坦克
/// </summary>
public class TankChange : MonoBehaviour
{

    [Header("线的颜色")]
    public Color ColorXian;
    [Header("线的颜色2")]
    public Color ColorXian2;
    [Header("模型颜色")]
    public Color ColorModel;

    //切换贴图外
    public List<Tankema> Tankemas;
    //切换贴图内
    public List<Tankema> Tankemas2;

    public GameObject Paokou;

    ModelDeal modelDeal;
    //贴图设置用
    int tuid;
    private void Start()
    {
        HeiBanData.Data.TankChange = this;
    }

    /// <summary>
    /// 变化成功
    /// </summary>
    /// <param name="id">传入坦克Id</param>
    public void ChangeId(int id,bool change)
    {
        // change true shows the outer objects and hides the inner ones. Tankemas2 needs an entry
        // for every id used.
        List<GameObject> gos = Tankemas[id].Mata;
        for (int i = 0; i < gos.Count; i++)
        {
            gos[i].SetActive(change);
        }
        List<GameObject> gos1 = Tankemas2[id].Mata;
        for (int i = 0; i < gos1.Count; i++)
        {
            gos1[i].SetActive(!change);
        }
    }
    /// <summary>
    /// 恢复初始状态
    /// </summary>
    public void BackResect(ModelDeal deal)
    {
        // Resets the drop counter that PZUI uses to decide when every part is done.
        HeiBanData.Data.Num = 0;
        //修改成时候还原
        modelDeal = deal;
        for (int i = 0; i < Tankemas.Count; i++)
        {
            ChangeId(i, true);
        }
        //保持切换时的贴图
        tuid = -1;
        CHangeTieTU();
    }

    public void Change(int id,bool change)
    {
        List<GameObject> gos = Tankemas[id].Mata;
        for (int i = 0; i < gos.Count; i++)
        {
            // Objects with no SkinnedMeshRenderer on themselves are skipped.
            SkinnedMeshRenderer rende = gos[i].GetComponent<SkinnedMeshRenderer>();
            if (rende)
            {
                // Each slot j is swapped through a copy of the materials array.
                for (int j = 0; j < rende.materials.Length; j++)
                {
                    // When applying, each original material is saved once per base name. It is
                    // then replaced by a new outline-shader material.
                    if (change)
                    {
                        //原来材质里面的名字信息
                        string name = Name(rende.materials[j].name);
                        //存储材质
                        if (!Tankemas[id].OldMata.ContainsKey(name))
                        {
                            Tankemas[id].OldMata.Add(name, rende.materials[j]);
                        }
                        //更换材质
                        Material ma = new Material(Shader.Find("UNewShader/Custom Standard COD Tank"));
                        ma.SetColor("_ASEOutlineColor", ColorXian);
                        ma.SetColor("_RimColor", ColorModel);

                        // Naming the new material with the base name lets the restore branch find
                        // its OldMata entry. For example, "Body (Instance)" and "Body" both reduce
                        // to "Body".
                        ma.name = name;
                        Material[] mats = rende.materials;
                        mats[j] = ma;
                        rende.materials = mats;
                    }
                    else
                    {
                        string name = Name(rende.materials[j].name);

                        // Slots whose base name was never saved keep their current material.
                        if (Tankemas[id].OldMata.ContainsKey(name))
                        {
                            Material[] mats = rende.materials;
                            mats[j] = Tankemas[id].OldMata[name];
                            rende.materials = mats;
                        }
                        
                    }
                }
            }
        }
    }
    /// <summary>
    /// Keeps the text before the first space, so "Hull (Instance)" becomes "Hull". A name with no
    /// space comes back whole.
    /// </summary>
    string Name(string name)
    {
       return name.Split(' ')[0];
    }
    /// <summary>
    /// 改变描边
    /// </summary>
    public void ChangeCol(int id ,bool change)
    {
        //只能选中一个坦克 其他坦克不能点击
        for (int i = 0; i < Tankemas.Count; i++)
        {
            for (int j = 0; j < Tankemas[i].Mata.Count; j++)
            {
                // Only the part with this id keeps its colliders. Every Mata object must have a
                // MeshCollider, or this line throws.
                Tankemas[i].Mata[j].GetComponent<MeshCollider>().enabled = (id == i);
            }
        }

        List<GameObject> gos = Tankemas[id].Mata;
        for (int i = 0; i < gos.Count; i++)
        {
            SkinnedMeshRenderer[] Chil = gos[i].GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (var item in Chil)
            {
                for (int j = 0; j < item.materials.Length; j++)
                {

                    //选中状态
                    if (change)
                    {
                        // ColorXian2 marks the picked part. ColorXian is the normal outline that
                        // Change also sets.
                        item.material.SetColor("_ASEOutlineColor", ColorXian2);
                    }
                    else
                    {
                        item.material.SetColor("_ASEOutlineColor", ColorXian);

                    }
                }
            }

        }
    }
    /// <summary>
    /// 展示炮塔
    /// </summary>
    /// <param name="num"></param>
    public void PaoKouAh(float num)
    {
        // num becomes the alpha of the turret's colour and is meant to lie between 0 and 1.
        Paokou.GetComponent<SkinnedMeshRenderer>().material.SetColor("_Color", new Color(1, 1, 1, num));
    }
    /// <summary>
    /// 切换贴图
    /// </summary>
    public void CHangeTieTU()
    {
        // Steps tuid through 0 → 1 → 2 → 0.
        tuid += 1;
        if (tuid > 2)
        {
            tuid = 0;
        }
        for (int j = 0; j < Tankemas2.Count; j++)
        {
            // i counts the Mata objects, so the o-th object uses the o-th texture of each list for
            // all its child renderers. Each list needs as many entries as Mata. Parts with an
            // empty TieTuold are skipped.
            int i = 0;
            if (Tankemas2[j].TieTuold.Count > 0)
            {
                List<GameObject> gos1 = Tankemas2[j].Mata;
                for (int o = 0; o < gos1.Count; o++)
                {
                    SkinnedMeshRenderer[] Chil = gos1[o].GetComponentsInChildren<SkinnedMeshRenderer>();
                    foreach (var item in Chil)
                    {
                        switch (tuid)
                        {
                            case 0:
                                item.material.SetTexture("_MainTex", Tankemas2[j].TieTuold[i]);
                                item.material.SetTexture("_SpecGlossMap", Tankemas2[j].TieTuold1[i]);
                                break;
                            case 1:
                                item.material.SetTexture("_MainTex", Tankemas2[j].TieTu1[i]);
                                item.material.SetTexture("_SpecGlossMap", Tankemas2[j].TieTu11[i]);
                                break;
                            case 2:
                                item.material.SetTexture("_MainTex", Tankemas2[j].TieTu2[i]);
                                item.material.SetTexture("_SpecGlossMap",Tankemas2[j].TieTu21[i]);
                                break;
                            default:
                                break;
                        }
 
                    }
                    i += 1;
                }
            }

        }
    }
    /// <summary>
    /// 确定
    /// </summary>
    public void YesOk()
    {
        // Hides the PZUI panel, which must have registered in Awake.
        HeiBanData.Data.PZUi.gameObject.SetActive(false);
    }
}
/// <summary>
/// Holds one part's objects and texture sets. Unity does not serialize Dictionary fields, so
/// OldMata exists only at runtime.
/// </summary>
[System.Serializable]
public class Tankema
{
    public List<GameObject> Mata;
    /// <summary>
    /// 修改之前tu切换的切换
    /// </summary>
    public List<Texture> TieTuold;
    /// <summary>
    /// 修改之前tu对应的反射
    /// </summary>
    public List<Texture> TieTuold1;
    /// <summary>
    /// 修改之前tu1
    /// </summary>
    public List<Texture> TieTu1;
    /// <summary>
    /// 修改之前tu1
    /// </summary>
    public List<Texture> TieTu11;
    /// <summary>
    /// 修改之前tu2
    /// </summary>
    public List<Texture> TieTu2;
    /// <summary>
    /// 修改之前tu2
    /// </summary>
    public List<Texture> TieTu21;
    public Dictionary<string, Material> OldMata = new Dictionary<string, Material>();
}
