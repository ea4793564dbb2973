/*
 * Spawns drop objects under this transform and registers each as a DataRt_Drop with Lib_Items;
 * destroying one unregisters it and destroys its GameObject.
 */
using UnityEngine;

/// <summary>
/// 物品工厂：生成、销毁掉落物
/// </summary>
public class ItemIndustory : MonoBehaviour
{
    public DataRt_Drop ProductDrop(string currentId, long amount)
    {
        GameObject obj = GameManager.M_Prefab.NewDrop(transform);
        obj.SetActive(true);
        CurrentProto proto = CurrentLib.GetProtoById(currentId);
        // An unknown currency id still yields a registered drop, only without a sprite assigned
        // from the atlas.
        if (proto != null)
            obj.GetComponent<Probe_Helper_Drop>().SetSprite(GameManager.M_SpriteAtlas.GetSprite("ui", proto.Sprite));
        DataRt_Drop drop = new DataRt_Drop(obj, currentId, amount);
        GameManager.M_Database.Lib_Items.AddDrop(drop);
        return drop;
    }

    public void DestoryDrop(DataRt_Drop drop)
    {
        if (drop == null) return;
        GameManager.M_Database.Lib_Items.RemoveDrop(drop);
        if (drop.Drop != null) Destroy(drop.Drop);
    }
}
