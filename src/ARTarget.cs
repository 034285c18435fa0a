/*
 * Decides what happens when this image target's model is requested: it reuses a model already
 * created, builds one from a local download, or asks to download it first. The target adds itself
 * to TankManager.HasModel, which is where Loading.UnZip later looks up its tracking handler.
 */
using UnityEngine;

public class ARTarget : MonoBehaviour
{
    [Header("该模型的ID,ModelId")]
    public int ModelId = 0;

    public Transform Model;

    private void OnEnable()
    {
        // Model is set to the first child if there is one; a target with no children leaves Model
        // unchanged.
        if (transform.childCount > 0)
            Model = transform.GetChild(0);
    }

    public void ValidationModel()
    {
        // A model already exists for this id, so scanning stops and no second model is created.
        if (TankManager.instance.AllGO.ContainsKey(ModelId))
        {
            if (!HeiBanData.Data.SaoMiao)
                EnterPanel.instance.MessGO.SetActive(true);
            EnterPanel.instance.SetButton(false);
            TankManager.instance.GoFind = false;
            ARUI.instance.SetScanImageShow(false);
            return;
        }
        if (Loading.TankDataDic.ContainsKey(ModelId))
        {
            if (!TankManager.instance.HasModel.ContainsKey(ModelId))
                TankManager.instance.HasModel.Add(ModelId, gameObject);
            if (Loading.TankLocalDic.ContainsKey(ModelId))
            {
                TankManager.instance.CreatSet(ModelId, false);
            }
            else
            {
                SureDownUI.instance.date = Loading.BackData(ModelId);
                SureDownUI.instance.SurePancel.SetActive(true);
                Debug.Log("二级下载提示！");
            }
        }
        else
        {
            Debug.Log("数据有误，请处理！!!!!!!!!!!!!");
        }
    }
}
