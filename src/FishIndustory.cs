/*
 * Creates and recycles fish-shadow data objects and caught-fish helper components, keeping
 * recycled ones in per-key queues for reuse. Shadows are keyed by their proto id and fish helpers
 * by their prefab name. A create call first dequeues a pooled instance and reinitialises it, and
 * otherwise builds a new one through GameManager.M_Prefab. Each shadow handed out is registered
 * with Lib_Fish and removed from it again on destroy, so each CreateFishShadow should be paired
 * with one DestroyFishShadow. Destroyed objects are reparented under this component's transform
 * while they wait in a pool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 鱼工厂：生产、回收鱼影和钓上的鱼（回收的放进池子复用）
/// </summary>
public class FishIndustory : MonoBehaviour
{
    // 鱼影池：模版id - 回收的鱼影
    private Dictionary<string, Queue<DataRt_FishShadow>> shadowPool = new Dictionary<string, Queue<DataRt_FishShadow>>();
    // 鱼池：模型名 - 回收的鱼
    private Dictionary<string, Queue<Probe_Helper_Fish>> fishPool = new Dictionary<string, Queue<Probe_Helper_Fish>>();

    #region 鱼影
    public DataRt_FishShadow CreateFishShadow(string protoId)
    {
        DataRt_FishShadow fishShadow;
        Queue<DataRt_FishShadow> pool;
        // A pooled shadow is reused only when its queue exists and is non-empty; a queue emptied
        // by earlier dequeues falls through to building a new shadow.
        if (shadowPool.TryGetValue(protoId, out pool) && pool.Count > 0)
        {
            //复用
            fishShadow = pool.Dequeue();
            fishShadow.ResetData();
            fishShadow.SetHelperActive(true);
            fishShadow.Helper.Swim();
        }
        else
        {
            fishShadow = new DataRt_FishShadow(protoId);
            GameObject go = GameManager.M_Prefab.NewFishShadow(fishShadow.Proto.Prefab);
            go.SetActive(true);
            fishShadow.SetHelper(go.GetComponent<Probe_Helper_FishShadow>());
        }
        GameManager.M_Database.Lib_Fish.AddFishShadow(fishShadow);
        return fishShadow;
    }

    public void DestroyFishShadow(DataRt_FishShadow fishShadow)
    {
        if (fishShadow == null) return;
        GameManager.M_Database.Lib_Fish.RemoveFishShadow(fishShadow.ID);
        fishShadow.Helper.Destroy();
        fishShadow.OnRecycle();
        fishShadow.Helper.transform.parent = transform;

        Queue<DataRt_FishShadow> pool;
        if (!shadowPool.TryGetValue(fishShadow.ProtoID, out pool))
        {
            pool = new Queue<DataRt_FishShadow>();
            shadowPool.Add(fishShadow.ProtoID, pool);
        }
        pool.Enqueue(fishShadow);
    }
    #endregion

    #region 鱼
    public Probe_Helper_Fish CreateFishHelper(string name)
    {
        Probe_Helper_Fish fish;
        Queue<Probe_Helper_Fish> pool;
        if (fishPool.TryGetValue(name, out pool) && pool.Count > 0)
        {
            //复用
            fish = pool.Dequeue();
            fish.gameObject.SetActive(true);
            fish.OnReuse();
        }
        else
        {
            GameObject go = GameManager.M_Prefab.NewFish(name);
            go.SetActive(true);
            fish = go.GetComponent<Probe_Helper_Fish>();
            // HelperName is the pool key that DestroyFishHelper reads later, so it must keep the
            // prefab name used here.
            fish.HelperName = name;
        }
        return fish;
    }

    public void DestroyFishHelper(Probe_Helper_Fish fish)
    {
        if (fish == null) return;
        fish.OnRecycle();
        fish.gameObject.SetActive(false);
        fish.transform.parent = transform;

        Queue<Probe_Helper_Fish> pool;
        if (!fishPool.TryGetValue(fish.HelperName, out pool))
        {
            pool = new Queue<Probe_Helper_Fish>();
            fishPool.Add(fish.HelperName, pool);
        }
        pool.Enqueue(fish);
    }
    #endregion
}
