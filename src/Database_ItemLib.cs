/*
 * Keeps the scene's drop records in insertion order, matched by reference. Adding the same drop
 * twice stores it twice, and RemoveDrop takes out only the first.
 */
using System.Collections.Generic;

/// <summary>
/// 运行时物品库：场景里的掉落物
/// </summary>
public class Database_ItemLib
{
    private List<DataRt_Drop> drops = new List<DataRt_Drop>();

    public void AddDrop(DataRt_Drop drop)
    {
        drops.Add(drop);
    }

    public void RemoveDrop(DataRt_Drop drop)
    {
        drops.Remove(drop);
    }

    /// <summary>
    /// 全部掉落物（副本，可边遍历边销毁）
    /// </summary>
    public List<DataRt_Drop> GetAllDrops()
    {
        return new List<DataRt_Drop>(drops);
    }
}
