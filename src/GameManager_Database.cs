/*
 * Builds the game's data layer in two stages. Init creates the empty container objects and
 * attaches each factory component to its own child GameObject under this manager. It then calls
 * loadDataXml, which hands a fixed relative path to each static library's Load in a set order.
 * Read_Database_Bar separately parses an XML file under Application.dataPath into Database_Bar
 * prototypes and stores them in the bar container, so it needs Init to have run first. The public
 * properties return the objects Init made, and return null before Init.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.IO;
using System;

/// <summary>
/// 读取数据库
/// </summary>
public class GameManager_Database : MonoBehaviour
{

    /// <summary>
    /// Containers created in Init; each stays null until Init runs, and its matching property
    /// returns that null.
    /// </summary>
    private Database_CustomerLib _libCustomers = null;
    private Database_WaiterLib _libWaiters = null;
    private Database_BarLib _libBars = null;
    private Database_OrderLib _libOrders = null;
    private Database_ItemLib _libItems = null;

    private Database_FishesLib _libFish = null;

    /// <summary>
    /// Factory components; Init attaches each one to its own child GameObject named after its
    /// library.
    /// </summary>
    private CustomerIndustory _productorCustomer = null;
    private OrderIndustory _productorOrder = null;
    private WaiterIndustory _productorWaiter = null;
    private ItemIndustory _productorItem = null;
    private FishIndustory _productorFish = null;

    void Start()
    {

    }
    /// <summary>
    /// 读初始数据库
    /// </summary>
    public void Init()
    {
        // Containers are created first so later readers such as Read_Database_Bar find _libBars
        // non-null; a second Init call replaces every container and adds a second set of child
        // objects.
        _libCustomers = new Database_CustomerLib();
        _libWaiters = new Database_WaiterLib();
        _libBars = new Database_BarLib();
        _libOrders = new Database_OrderLib();
        _libItems = new Database_ItemLib();
        _libFish = new Database_FishesLib();
        // Each child is parented to this manager's transform, so destroying the manager also
        // destroys the factory components with it.
        GameObject lib_waiter = new GameObject("waiterLib");
        lib_waiter.transform.SetParent(gameObject.transform);
        GameObject lib_customer = new GameObject("customerLib");
        lib_customer.transform.SetParent(gameObject.transform);

        GameObject lib_orders = new GameObject("orderLib");
        lib_orders.transform.SetParent(gameObject.transform);
        GameObject lib_items = new GameObject("itemLib");
        lib_items.transform.SetParent(gameObject.transform);

        GameObject lib_fishes = new GameObject("fishLib");
        lib_fishes.transform.SetParent(gameObject.transform);
        _productorOrder = lib_orders.AddComponent<OrderIndustory>();
        _productorCustomer = lib_customer.AddComponent<CustomerIndustory>();
        _productorWaiter = lib_waiter.AddComponent<WaiterIndustory>();
        _productorItem = lib_items.AddComponent<ItemIndustory>();
        _productorFish = lib_fishes.AddComponent<FishIndustory>();
        // Static libraries load last, after the instance containers and factories exist.
        loadDataXml();
    }

    /// <summary>
    /// Static, so it touches none of the instance fields, only the static library classes. The Load
    /// calls run one after another with no error handling here, so an exception inside any Load
    /// stops every library after it from loading.
    /// </summary>
    static void loadDataXml()
    {
        string root = "Database/Game/Chefs";
        Debug.Log("路径：" + root);
        ChefLib.Load(root);
        root = "Database/Game/Customers";
        Debug.Log("路径：" + root);
        CustomerLib.Load(root);
        root = "Database/Game/Dishes";
        Debug.Log("路径：" + root);
        DishesLib.Load(root);
        root = "Database/Game/SpecialDishes";
        Debug.Log("路径：" + root);
        SpeDishesLib.Load(root);

        root = "Database/Game/Waiters";
        Debug.Log("路径：" + root);
        WaiterLib.Load(root);

        root = "Database/Game/Maps";
        Debug.Log("路径：" + root);
        MapLevelLib.Load(root);
        root = "Database/Achievement";
        Debug.Log("路径：" + root);
        AchievementLib.Load(root);
        root = "Database/OnEvents";
        Debug.Log("路径：" + root);
        OnEventLib.Load(root);
        root = "Database/Quests";
        Debug.Log("路径：" + root);
        QuestLib.Load(root);
        root = "Database/Reputation";
        Debug.Log("路径：" + root);
        RepuLib.Load(root);
        root = "Database/RoleConfig";
        Debug.Log("路径：" + root);
        RoleLib.Load(root);
        root = "Database/Game/GameConfig";
        Debug.Log("路径：" + root);
        GameConfig.Load(root);
        root = "Database/Shop";
        Debug.Log("路径：" + root);
        ShopLib.Load(root);
        root = "Database/String";
        Debug.Log("路径：" + root);
        StringLib.Load(root);
        root = "Database/Game/Currents";
        Debug.Log("路径：" + root);
        CurrentLib.Load(root);

        root = "Database/Game/Fishes";
        Debug.Log("路径：" + root);
        FishLib.Load(root);

        root = "Database/AwardList";
        Debug.Log("路径：" + root);
        AwardLib.Load(root);
    }


    /// <summary>
    /// Properties hand out the objects made in Init; there are no setters, so nothing outside can
    /// replace them.
    /// </summary>
    public Database_CustomerLib Lib_Customers
    {
        get { return _libCustomers; }
    }

    public Database_WaiterLib Lib_Waiters
    {
        get { return _libWaiters; }
    }

    public Database_BarLib Lib_Bars
    {
        get { return _libBars; }
    }

    public Database_OrderLib Lib_Orders
    {
        get { return _libOrders; }
    }

    public Database_ItemLib Lib_Items
    {
        get { return _libItems; }
    }

    public Database_FishesLib Lib_Fish
    {
        get { return _libFish; }
    }
    public OrderIndustory Productor_Order
    {
        get { return _productorOrder; }
    }

    public CustomerIndustory Productor_Customers
    {
        get { return _productorCustomer; }
    }

    public WaiterIndustory Productor_Waiter
    {
        get { return _productorWaiter; }
    }

    public ItemIndustory Productor_Item
    {
        get { return _productorItem; }
    }

    public FishIndustory Productor_Fish
    {
        get { return _productorFish; }
    }


    public int GetCookTime(string foodId, int level)
    {
        return 5;
    }
    public void Read_Database_Bar()
    {
        // Reads straight from the file system under Application.dataPath rather than through the
        // static libraries; XmlReader.Create throws if the file is not at that path.
        string root = Application.dataPath + "/GameAssets/Database/Database_Bar.xml";
        Debug.Log("路径：" + root);
        XmlDocument docXml = new XmlDocument();
        // 忽略注释
        XmlReaderSettings xms = new XmlReaderSettings();
        // Comment nodes are skipped while loading, so they never appear in the loaded document.
        xms.IgnoreComments = true;
        //创建一个读入xml操作的工具对象
        using (XmlReader reader = XmlReader.Create(root, xms)) docXml.Load(reader);
        // Expects a top-level root element holding one scene element per bar; if root is missing,
        // node_Root is null and the next line throws.
        XmlNode node_Root = docXml.SelectSingleNode("root");
        XmlNodeList xmlNode_AllBars = node_Root.SelectNodes("scene");
        //一条条读取数据
        foreach (XmlNode item in xmlNode_AllBars)
        {
            // A fresh Database_Bar and fresh collections are made per scene, so no entries carry
            // over from one bar to the next.
            Database_Bar data = new Database_Bar();
            string id, sceneId;
            Dictionary<int, int> waiterNum = new Dictionary<int, int>();
            Dictionary<int, int> waiterSpeed = new Dictionary<int, int>();
            Dictionary<int, int> chefNum = new Dictionary<int, int>();
            Dictionary<int, float> chefSpeed = new Dictionary<int, float>();
            Dictionary<int, int> tableUnlock = new Dictionary<int, int>();
            Dictionary<int, int> queueLimit = new Dictionary<int, int>();
            List<string> DishSupply = new List<string>();
            List<string> WaiterList = new List<string>();
            List<string> ChefList = new List<string>();
            List<string> ChefListOnNight = new List<string>();
            // item[name] returns the first child element with that name; if it is missing the
            // indexer gives null and reading InnerText throws.
            id = item["id"].InnerText;
            sceneId = item["sceneId"].InnerText;

            float initialCookSpeed, initialWaiterSpeed;

            // All seven child sections must be present, because SelectSingleNode returns null for
            // a missing one; an empty section just yields an empty list.
            XmlNodeList xmlNode_serveLevels = item.SelectSingleNode("serveLevels").SelectNodes("Unit");
            XmlNodeList xmlNode_chefLevels = item.SelectSingleNode("chefLevels").SelectNodes("Unit");
            XmlNodeList xmlNode_advertiseLevels = item.SelectSingleNode("advertiseLevels").SelectNodes("Unit");
            XmlNodeList xmlNode_dishes = item.SelectSingleNode("dishes").SelectNodes("Unit");
            XmlNodeList xmlNode_waiters = item.SelectSingleNode("waiters").SelectNodes("Unit");
            XmlNodeList xmlNode_chefs = item.SelectSingleNode("chefs").SelectNodes("Unit");
            XmlNodeList xmlNode_chefsOnNight = item.SelectSingleNode("chefsOnNight").SelectNodes("Unit");

            #region 每一个表及其配置项
            // Level-keyed tables: Dictionary.Add throws on a repeated key, so each level may
            // appear only once per section. Example: a Unit with level 2, waiterCount 3 and
            // waiterSpeed 5 gives waiterNum[2] = 3 and waiterSpeed[2] = 5.
            foreach (XmlNode unit_item in xmlNode_serveLevels)
            {
                int level = int.Parse(unit_item["level"].InnerText);
                int count = int.Parse(unit_item["waiterCount"].InnerText);
                int speed = int.Parse(unit_item["waiterSpeed"].InnerText);
                waiterNum.Add(level, count);
                waiterSpeed.Add(level, speed);
            }
            foreach (XmlNode unit_item in xmlNode_chefLevels)
            {
                int level = int.Parse(unit_item["level"].InnerText);
                int count = int.Parse(unit_item["chefCount"].InnerText);
                int speed = int.Parse(unit_item["chefSpeed"].InnerText);
                chefNum.Add(level, count);
                // The value is parsed with int.Parse and only then widened to float for chefSpeed,
                // so chef speeds in the file must be whole numbers; "1.5" throws a
                // FormatException.
                chefSpeed.Add(level, speed);
            }
            foreach (XmlNode unit_item in xmlNode_advertiseLevels)
            {
                int level = int.Parse(unit_item["level"].InnerText);
                int unlock = int.Parse(unit_item["tableUnlock"].InnerText);
                int qlimit = int.Parse(unit_item["queueLimit"].InnerText);
                tableUnlock.Add(level, unlock);
                queueLimit.Add(level, qlimit);
            }
            // ID lists keep file order and accept repeats.
            foreach (XmlNode unit_item in xmlNode_dishes)
            {
                DishSupply.Add(unit_item["dishId"].InnerText);
            }
            foreach (XmlNode unit_item in xmlNode_waiters)
            {
                WaiterList.Add(unit_item["waiterId"].InnerText);
            }
            foreach (XmlNode unit_item in xmlNode_chefs)
            {
                ChefList.Add(unit_item["chefId"].InnerText);
            }
            foreach (XmlNode unit_item in xmlNode_chefsOnNight)
            {
                ChefListOnNight.Add(unit_item["chefId"].InnerText);
            }
            // Unlike the per-level speeds these two are parsed as float, so they may carry
            // fractions; float.Parse uses the current culture, so the decimal separator it accepts
            // depends on the device locale.
            initialCookSpeed = float.Parse(item["initialCookSpeed"].InnerText);
            initialWaiterSpeed = float.Parse(item["initialWaiterSpeed"].InnerText);
            #endregion
            data.Set(id, sceneId, waiterNum, waiterSpeed, chefNum, chefSpeed, tableUnlock, queueLimit, DishSupply, WaiterList, ChefList, ChefListOnNight, initialCookSpeed, initialWaiterSpeed);
            // Needs Init to have run, otherwise _libBars is null and this throws.
            _libBars.AddProto(data);
        }
    }

    public void Read_Database_Dish()
    {
        string root = Application.dataPath + "/GameAssets/Database/Database_Dishes.xml";
        XmlDocument docXml = new XmlDocument();
        // 忽略注释
        XmlReaderSettings xms = new XmlReaderSettings();
        xms.IgnoreComments = true;
        //创建一个读入xml操作的工具对象
        using (XmlReader reader = XmlReader.Create(root, xms)) docXml.Load(reader);
        XmlNode node_Root = docXml.SelectSingleNode("root");
    }


    public void TestRead()
    {
        // Depends on Read_Database_Bar having added a prototype with id schoolGate; logs its id
        // and how many serve levels it has.
        Database_Bar barRt = _libBars.GetProtoById("schoolGate");
        Debug.Log("场景Id：" + barRt.ID);
        Debug.Log("场景服务等级数目：" + barRt.WaiterNum.Count);
    }
}
