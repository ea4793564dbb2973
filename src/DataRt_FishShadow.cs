/*
 * Holds runtime state for one fish shadow: an ID from Util_Normal.makeID, a prototype key whose
 * FishShadowProto is looked up again on each Proto read, and an attached helper whose GameObject
 * it shows or hides.
 */
using UnityEngine;


/// <summary>
/// 鱼阴影数据
/// </summary>
public class DataRt_FishShadow
{
    private long id;                    // 唯一ID
    private string protoId;             // 模版ID
    private Probe_Helper_FishShadow helper;     // 运行时探针

    public long ID { get { return id; } }
    public string ProtoID { get { return protoId; } }
    public FishShadowProto Proto { get { return FishLib.GetProtoById(protoId); } }
    public Probe_Helper_FishShadow Helper { get { return helper; } }

    public DataRt_FishShadow(string protoId)
    {
        id = Util_Normal.makeID();
        this.protoId = protoId;
    }

    public void ResetData()
    {
        // Only the ID is renewed; protoId and helper stay as they were.
        id = Util_Normal.makeID();
    }

    public bool IsBoom()
    {
        // Unity's integer Random.Range excludes the upper bound, so rolls run 0 to 99; a BoomPct
        // of 30 returns true for 30 of the 100 values.
        if (Random.Range(0, 100) < this.Proto.BoomPct)
            return true;
        else return false;
    }

    public void SetHelper(Probe_Helper_FishShadow helper)
    {
        this.helper = helper;
    }

    public void SetHelperActive(bool isActive)
    {
        if (Helper != null)
        {
            helper.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// 更新移动
    /// </summary>
    public void UpdateMove()
    {

    }

    public void SetPos_Y()
    {
    }

    public void OnRecycle()
    {
        // Assumes SetHelper has already attached a helper.
        helper.gameObject.SetActive(false);
    }

    public void Destroy()
    {
    }
}
