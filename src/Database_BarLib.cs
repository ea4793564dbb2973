/*
 * Keeps bar records by ID. Adding a bar with an existing ID replaces the earlier one, and an
 * unknown ID returns null.
 */
using System.Collections.Generic;

public class Database_BarLib
{
    private Dictionary<string, Database_Bar> barLab = new Dictionary<string, Database_Bar>();

    public void AddProto(Database_Bar bar)
    {
        barLab[bar.ID] = bar;
    }

    public Database_Bar GetProtoById(string id)
    {
        if (barLab.ContainsKey(id))
            return barLab[id];
        else return null;
    }
}
