/*
 * Looks up dish data by id and returns null for an unknown id; the map starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Database_DishLib
{
    private Dictionary<string, Database_Dish> dishLab = new Dictionary<string, Database_Dish>();

    public Database_Dish GetDish(string id)
    {
        if (dishLab.ContainsKey(id))
            return dishLab[id];
        else return null;
    }
}
