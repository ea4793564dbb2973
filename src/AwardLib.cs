/*
 * Holds award lists read from XML, keyed by list ID in a static dictionary, and draws one award
 * from a list by weight. Load must run before GetAwardListById, which returns null for an unknown
 * ID. RandomAwardProto checks the player's data and leaves specialty awards out of the draw once
 * all specialties are full.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Google.Protobuf.Collections;

/// <summary>
/// 奖励表和按权重抽奖
/// </summary>
public class AwardLib
{
    /// <summary>
    /// 一组奖励
    /// </summary>
    public class AwardListProto
    {
        [XmlAttribute] public string ID;
        [XmlElement("award")] public RepeatedField<AwardProto> AwardList = new RepeatedField<AwardProto>();
    }

    [XmlElement("list")] public List<AwardListProto> lists = new List<AwardListProto>();

    private static Dictionary<string, RepeatedField<AwardProto>> awardLists = new Dictionary<string, RepeatedField<AwardProto>>();

    public static void Load(string path)
    {
        AwardLib lib = UtilXml.Load<AwardLib>(path);
        awardLists = new Dictionary<string, RepeatedField<AwardProto>>();
        foreach (AwardListProto l in lib.lists)
        {
            // Indexer assignment, so a repeated list ID overwrites the earlier list instead of
            // throwing.
            awardLists[l.ID] = l.AwardList;
        }
    }

    public static RepeatedField<AwardProto> GetAwardListById(string id)
    {
        if (awardLists.ContainsKey(id)) return awardLists[id];
        return null;
    }

    /// <summary>
    /// 按权重抽一项；特色菜都满星时不抽特色菜
    /// </summary>
    /// <returns>抽中的奖励，没有可抽的为null</returns>
    public static AwardProto RandomAwardProto(RepeatedField<AwardProto> list)
    {
        if (list == null) return null;
        bool specialtyFull = GameManager.M_DataRt.PlayerData.SpecialtyFull();
        List<AwardProto> pool = new List<AwardProto>();
        int total = 0;
        foreach (AwardProto ap in list)
        {
            // Entries with zero or negative weight are left out of both the pool and the total.
            if (ap.Weight <= 0) continue;
            if (ap.Type == AwardType.specialty && specialtyFull) continue;
            pool.Add(ap);
            total += ap.Weight;
        }
        if (total <= 0) return null;

        // Range with int arguments excludes the upper bound, so rnd runs from 0 to total-1. With
        // weights 3 and 1, total is 4: rnd 0–2 returns the first entry, and rnd 3 returns the
        // second after 3 is subtracted.
        int rnd = UnityEngine.Random.Range(0, total);
        foreach (AwardProto ap in pool)
        {
            if (rnd < ap.Weight) return ap;
            rnd -= ap.Weight;
        }
        return null;
    }
}
