/*
 * Loads the map table from XML into static lookups and keeps the static set of running maps keyed
 * by their long id. Table order in the file defines the unlock order, and the first appearance of
 * each scene id defines the scene order, which MapLevelRt uses to stack bars vertically. Queries
 * for the newest map, the next map to unlock, total income and camera limits all iterate mapRts.
 * Load clears the running maps, so it must run before any MapLevelRt is added.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 地图表（按解锁顺序）和运行中的地图
/// </summary>
public class MapLevelLib
{
    /// <summary>
    /// 升级消耗的货币
    /// </summary>
    [XmlAttribute("UpgradeCurrency")] public string upgradeCurrency = "silver_fish";
    [XmlElement("map")] public List<MapLevelProto> protos = new List<MapLevelProto>();

    private static string currency = "silver_fish";
    private static Dictionary<string, MapLevelProto> protoDict = new Dictionary<string, MapLevelProto>();
    private static List<string> unlockOrder = new List<string>();
    private static List<string> sceneOrder = new List<string>();
    private static Dictionary<long, MapLevelRt> mapRts = new Dictionary<long, MapLevelRt>();

    /// <summary>
    /// 读表，同时清空运行中的地图
    /// </summary>
    public static void Load(string path)
    {
        MapLevelLib lib = UtilXml.Load<MapLevelLib>(path);
        currency = lib.upgradeCurrency;
        protoDict = new Dictionary<string, MapLevelProto>();
        unlockOrder = new List<string>();
        sceneOrder = new List<string>();
        foreach (MapLevelProto p in lib.protos)
        {
            protoDict[p.ID] = p;
            unlockOrder.Add(p.ID);
            // Several maps can share a scene and only the first occurrence assigns its index:
            // scenes A, A, B give A the index 0 and B the index 1.
            if (!sceneOrder.Contains(p.SceneId)) sceneOrder.Add(p.SceneId);
        }
        mapRts = new Dictionary<long, MapLevelRt>();
    }

    #region 模版
    public static string UpgradeCurrency { get { return currency; } }

    /// <summary>
    /// 地图解锁顺序（模版id）
    /// </summary>
    public static List<string> UnlockOrder { get { return unlockOrder; } }

    public static MapLevelProto GetProtoById(string id)
    {
        if (protoDict.ContainsKey(id)) return protoDict[id];
        return null;
    }

    public static string GetProtoIdByUnlockOrder(int order)
    {
        if (order >= 0 && order < unlockOrder.Count) return unlockOrder[order];
        return string.Empty;
    }

    public static int GetUnlockOrderByProtoId(string protoId)
    {
        // Returns -1 for an id that is not in the table.
        return unlockOrder.IndexOf(protoId);
    }

    /// <summary>
    /// 地图所在场景的序号
    /// </summary>
    public static int GetSceneOrder(string protoId)
    {
        MapLevelProto proto = GetProtoById(protoId);
        if (proto == null) return -1;
        return sceneOrder.IndexOf(proto.SceneId);
    }

    /// <summary>
    /// 最新地图的下一张，最后一张之后为空
    /// </summary>
    public static string GetNextProtoId()
    {
        MapLevelRt newest = GetNewestMapRt();
        // With no running map the order is -1, so the first map in the table is returned; after
        // the last map the index is out of range and an empty string comes back.
        int order = newest == null ? -1 : GetUnlockOrderByProtoId(newest.protoId);
        return GetProtoIdByUnlockOrder(order + 1);
    }
    #endregion

    #region 运行中的地图
    /// <summary>
    /// id - 运行中的地图
    /// </summary>
    public static Dictionary<long, MapLevelRt> MapRts { get { return mapRts; } }

    public static void AddRt(MapLevelRt rt)
    {
        // A duplicate id is ignored, keeping the instance registered first.
        if (rt != null && !mapRts.ContainsKey(rt.ID)) mapRts.Add(rt.ID, rt);
    }

    public static void DelRt(MapLevelRt rt)
    {
        if (rt != null) mapRts.Remove(rt.ID);
    }

    public static MapLevelRt GetRtById(long id)
    {
        MapLevelRt rt;
        mapRts.TryGetValue(id, out rt);
        return rt;
    }

    public static MapLevelRt GetRtByProtoId(string protoId)
    {
        foreach (MapLevelRt rt in mapRts.Values)
        {
            // Returns the first match in dictionary enumeration order; if two running maps share a
            // proto, which one is returned is not specified.
            if (rt.protoId == protoId) return rt;
        }
        return null;
    }

    /// <summary>
    /// 解锁顺序最靠后的地图
    /// </summary>
    public static MapLevelRt GetNewestMapRt()
    {
        MapLevelRt newest = null;
        int newestOrder = -1;
        foreach (MapLevelRt rt in mapRts.Values)
        {
            int order = GetUnlockOrderByProtoId(rt.protoId);
            // The strict comparison keeps the first map found at a given order, and maps whose
            // proto is not in the table get -1 and are never chosen.
            if (order > newestOrder)
            {
                newestOrder = order;
                newest = rt;
            }
        }
        return newest;
    }

    /// <summary>
    /// 所有店每分钟收益之和
    /// </summary>
    public static long GetIncomePerMinu()
    {
        long sum = 0;
        foreach (MapLevelRt rt in mapRts.Values)
        {
            sum += rt.IncomePerMinu;
        }
        return sum;
    }

    /// <summary>
    /// 相机可以滑动的上下限：各店相机位置的最高和最低
    /// </summary>
    public static void GetCameraYLimit(ref float top, ref float bottom)
    {
        bool first = true;
        foreach (MapLevelRt rt in mapRts.Values)
        {
            if (rt.Bar == null || rt.Bar.Scene == null) continue;
            float y = rt.Bar.Scene.CameraPos.y;
            // The first map with a scene seeds both limits; if no map qualifies, top and bottom
            // keep the values the caller passed in.
            if (first || y > top) top = y;
            if (first || y < bottom) bottom = y;
            first = false;
        }
    }
    #endregion
}
