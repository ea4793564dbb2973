/*
 * Reads the dish table from XML, takes the billing currency from the root attribute, and indexes
 * dishes by ID. Each Load replaces the static state. Before the first Load, BillingCurrency gives
 * the built-in default and every lookup returns null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 菜品表
/// </summary>
public class DishesLib
{
    /// <summary>
    /// 售卖菜品收取的货币
    /// </summary>
    [XmlAttribute("BillingCurrency")] public string billingCurrency = "silver_fish";
    [XmlElement("dish")] public List<DishesProto> protos = new List<DishesProto>();

    private static string currency = "silver_fish";
    private static Dictionary<string, DishesProto> protoDict = new Dictionary<string, DishesProto>();

    public static void Load(string path)
    {
        DishesLib lib = UtilXml.Load<DishesLib>(path);
        // If the root omits BillingCurrency, the serializer leaves the field's initial value, so
        // the default carries over.
        currency = lib.billingCurrency;
        protoDict = new Dictionary<string, DishesProto>();
        foreach (DishesProto p in lib.protos)
        {
            protoDict[p.ID] = p;
        }
    }

    public static string BillingCurrency { get { return currency; } }

    public static DishesProto GetProtoById(string id)
    {
        if (protoDict.ContainsKey(id)) return protoDict[id];
        return null;
    }
}
