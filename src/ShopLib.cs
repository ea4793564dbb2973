/*
 * Loads the shop XML, keeping the open-chest settings as one static object and indexing
 * merchandise by ID. Each Load replaces both.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 商店：开宝箱和金鱼商品
/// </summary>
public class ShopLib
{
    [XmlElement("openChest")] public OpenChestProto openChest = new OpenChestProto();
    [XmlElement("merchandise")] public List<MerchandiseProto> merchandises = new List<MerchandiseProto>();

    private static OpenChestProto dataOpenChest = new OpenChestProto();
    private static Dictionary<string, MerchandiseProto> merchandiseDict = new Dictionary<string, MerchandiseProto>();

    public static void Load(string path)
    {
        ShopLib lib = UtilXml.Load<ShopLib>(path);
        // If the file has no openChest element, this is the new OpenChestProto the field starts
        // with, not null.
        dataOpenChest = lib.openChest;
        merchandiseDict = new Dictionary<string, MerchandiseProto>();
        foreach (MerchandiseProto p in lib.merchandises)
        {
            // A repeated ID keeps the last item.
            merchandiseDict[p.ID] = p;
        }
    }

    public static OpenChestProto DataOpenChest { get { return dataOpenChest; } }

    /// <summary>
    /// 商品id - 商品
    /// </summary>
    public static Dictionary<string, MerchandiseProto> MerchandiseDict { get { return merchandiseDict; } }
}
