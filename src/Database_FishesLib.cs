/*
 * Indexes fish-shadow records by ID. A repeated ID replaces the earlier record, removing a missing
 * ID does nothing, and lookups of unknown IDs return null.
 */
using System.Collections.Generic;

/// <summary>
/// 运行时鱼库：id - 鱼影
/// </summary>
public class Database_FishesLib
{
    private Dictionary<long, DataRt_FishShadow> fishShadows = new Dictionary<long, DataRt_FishShadow>();

    public void AddFishShadow(DataRt_FishShadow fishShadow)
    {
        fishShadows[fishShadow.ID] = fishShadow;
    }

    public void RemoveFishShadow(long id)
    {
        fishShadows.Remove(id);
    }

    public DataRt_FishShadow GetFishShadow(long id)
    {
        DataRt_FishShadow fishShadow;
        return fishShadows.TryGetValue(id, out fishShadow) ? fishShadow : null;
    }
}
