/*
 * Holds a player's saved game state as serializable public fields, with one record per map kept in
 * a list and found by its id. Key-to-value data is stored as two parallel lists, a key list and a
 * value list matched by index.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RecordPlayer
{
    public int roleLevel;
    public long roleExp;
    public long diamondAmount;
    public long totalMoney;
    public bool guidePlayed;
    public SpecialtyLevel specialtyLevel;
    public MoneyAmount currentAmount;
    public long lastExitTime;
    public long incomePerMinu;
    public bool musicOn;
    public bool soundOn;
    public int chefSpeedUpChanceLeft;
    public float chefSpeedUpTimeLeft;
    public float chefSpeedUpChargeTime;

    /// <summary>
    /// Scans mapList in order and returns the first map whose protoId equals id, or null when none
    /// matches.
    /// </summary>
    public RecordMapLevel getByProtoId(string id)
    {
        foreach (RecordMapLevel map in mapList)
        {
            if (map.protoId.Equals(id))
            {
                return map;
            }
        }
        return null;
    }

    public List<RecordMapLevel> mapList = new List<RecordMapLevel>();
}

[Serializable]
public class RecordMapLevel
{
    public string protoId;
    public int waiterLevel;
    public int chefLevel;
    public int adLevel;
    public int tableNumUnlocked;
    public float pressSpeedUpTimeLeftAD;
    /// <summary>
    /// Paired with dishLevelValue by index, so both lists must be changed together.
    /// </summary>
    public List<string> dishLevelKey = new List<string>();
    public List<int> dishLevelValue = new List<int>();
}

[Serializable]
public class SpecialtyLevel
{
    public List<string> specialtyKey = new List<string>();
    public List<long> specialtyCount = new List<long>();
}

[Serializable]
public class MoneyAmount
{
    public List<string> currentId = new List<string>();
    public List<long> amount = new List<long>();
}
