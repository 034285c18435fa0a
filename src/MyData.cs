/*
 * Holds the tank catalogue as an asset that Loading.LoadTanKeData reads from Resources; the
 * implicit bool on Data lets callers write if (da) as a null test.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "数据", menuName = "我的数据")]
public class MyData : ScriptableObject
{
    public Data[] ddata;
}

[System.Serializable]
public class Data
{
    public int Id;
    public string TextureName;
    public string AbName;
    public string ZIPNameURL;
    public Texture2D texture;

    public float EngineDriven;
    public float FirePower;
    public float Defense;

    public bool CanResolve;

    public static implicit operator bool(Data da)
    {
        return da != null;
    }
}
