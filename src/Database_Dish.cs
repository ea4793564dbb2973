/*
 * Holds one dish's per-level data in three tables keyed by level, and answers lookups by level
 * with 0 or an empty string when a level has no entry. Set must run before any getter, because the
 * tables start null and Set keeps the caller's dictionaries by reference.
 */
using System.Collections.Generic;
using System.Security.Principal;
using UnityEngine;

/// <summary>
/// 菜品数据
/// </summary>
public class Database_Dish
{
    private string id;
    /// <summary>
    /// id-level, num-consume
    /// </summary>
    private Dictionary<int, long> updateConsumes;
    /// <summary>
    /// id-level, string-resPath
    /// </summary>
    private Dictionary<int, string> sprites;
    /// <summary>
    /// id-level, long-price
    /// </summary>
    private Dictionary<int, long> prices;

    public void Set(string id, Dictionary<int, long> updateConsumes, Dictionary<int, string> sprites, Dictionary<int, long> prices)
    {
        this.id = id;
        this.updateConsumes = updateConsumes;
        this.sprites = sprites;
        this.prices = prices;
    }

    public long GetPrice(int level)
    {
        // A level with no entry gives 0, the same result as a stored price of 0.
        if (prices.ContainsKey(level))
        {
            return prices[level];
        }
        else return 0; 
    }

    public string GetSprite(int level)
    {
        if (sprites.ContainsKey(level))
        {
            return sprites[level];
        }
        else return string.Empty;
    }

    public long GetUpdateConsume(int level)
    {
        if (updateConsumes.ContainsKey(level))
        {
            return updateConsumes[level];
        }
        else return 0;
    }
}
