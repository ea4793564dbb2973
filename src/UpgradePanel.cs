/*
 * Fills one upgrade card for a bar's waiter, chef or marketing level and forwards clicks to the
 * bar. SetUpgradePanel stores the bar id and type and calls the matching Set method. That method
 * looks up the bar's runtime, reads current, next and max values from its proto data, and sets
 * button states, sprites, title, number, progress bar, prices and red point. Each Set method
 * returns without changes if the runtime or its Bar is null. Clicks call the matching On...Click,
 * which looks the bar up again by id and upgrades it. Nothing in this class redraws the card
 * afterwards; SetUpgradePanel must run again to show the new level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : Node
{
    /// <summary>
    /// Only the id is kept, so every refresh and click fetches the current runtime rather than
    /// holding on to one.
    /// </summary>
    long barId;
    UpgradePanelType type;

    /// <summary>
    /// Types outside the three cases leave the card untouched, although barId and type are still
    /// stored.
    /// </summary>
    public void SetUpgradePanel(long barId, UpgradePanelType type)
    {
        this.barId = barId;
        this.type = type;
        switch (type)
        {
            case UpgradePanelType.waiter:
                SetWaiterUpgrade();
                break;
            case UpgradePanelType.chef:
                SetChefUpgrade();
                break;
            case UpgradePanelType.marketing:
                SetMarketingUpgrade();
                break;
            default:
                break;
        }
    }

    void SetWaiterUpgrade()
    {
        MapLevelRt barRt = MapLevelLib.GetRtById(barId);
        if ((barRt == null) || (barRt.Bar == null)) return;
        int lvNow = barRt.WaiterLevel;
        int lvMax = barRt.ProtoData.MaxWaiterLevel;
        int upgradeConsume = barRt.ProtoData.WaiterUpgradeConsume(lvNow);
        int speedPct = barRt.ProtoData.WaiterSpeedIncreasePct(lvNow);
        int speedPctNext = barRt.ProtoData.WaiterSpeedIncreasePct(lvNow + 1);
        int waiterCount = barRt.ProtoData.WaiterCount(lvNow);
        int waiterCountNext = barRt.ProtoData.WaiterCount(lvNow + 1);
        int speedMaxValue = barRt.ProtoData.WaiterSpeedIncreasePct(lvMax);
        // Both flags need a positive cost. With a cost of zero or less both are false, so neither
        // btn_enable nor btn_unable shows; only btn_maxLv can show, and only when lvNow equals
        // lvMax.
        bool isEnableUpgrade = upgradeConsume > 0 && (GameManager.M_DataRt.UpgradeMoneyAmount >= upgradeConsume);
        bool isUnableUpgrade = upgradeConsume > 0 && (GameManager.M_DataRt.UpgradeMoneyAmount < upgradeConsume);
        bool maxLv = (lvNow == lvMax);

        GetNode("btn_enable").SetActive(isEnableUpgrade);
        GetNode("btn_unable").SetActive(isUnableUpgrade);
        GetNode("btn_maxLv").SetActive(lvNow == lvMax);
        Sprite sprite = null;
        // When the upgrade is unaffordable, the background, icon and progress sprites switch to
        // their "_pressed" variants.
        sprite = GameManager.M_SpriteAtlas.GetSprite("ui",
            isUnableUpgrade ? "bg_information_pressed" : "bg_information");
        GameObject sprGo = GetNode("bg");
        sprGo.SetSprite_Image(sprite);

        sprite = GameManager.M_SpriteAtlas.GetSprite("ui",
            isUnableUpgrade ? "waiter_pressed" : "Waiter");
        sprGo = GetNode("icon");
        sprGo.SetSprite_Image(sprite);

        sprite = GameManager.M_SpriteAtlas.GetSprite("ui",
            isUnableUpgrade ? "progress_bg_information_pressed" : "progress_bg_information");
        sprGo = GetNode("processBar");
        sprGo.SetSprite_Image(sprite);

        sprite = GameManager.M_SpriteAtlas.GetSprite("ui",
            isUnableUpgrade ? "progress_information_pressed" : "progress_information");
        sprGo = GetNode("process");
        sprGo.SetSprite_Image(sprite);

        GameObject objBtnGroup = GetNode("btnGroup");

        // A rise in waiter count takes precedence: the title shows the count label and the next
        // count, with no progress bar. Otherwise a rise in speed shows the next percentage and a
        // bar filled by WaiterLvlUpPro(lvNow). If neither rises, title, num and processBar keep
        // whatever they showed before.
        if (waiterCountNext > waiterCount)
        {
            sprGo = GetNode("title");
            sprGo.SetSprite_Image(GameManager.M_SpriteAtlas.GetSprite("ui", "copy_waiter_num"));
            sprGo = GetNode("num");
            sprGo.SetText(waiterCountNext.ToLargeNum());
            GetNode("processBar").SetActive(false);
        }
        else if (speedPctNext > speedPct)
        {
            sprGo = GetNode("title");
            sprGo.SetSprite_Image(GameManager.M_SpriteAtlas.GetSprite("ui", "copy_waiter"));
            sprGo = GetNode("num");
            sprGo.SetText(string.Format("+{0}%", speedPctNext));
            GetNode("processBar").SetActive(true);
            sprGo = GetNode("process");
            sprGo.SetProcess_Image(barRt.ProtoData.WaiterLvlUpPro(lvNow));
        }

        // At max level this overrides the branches above: it hides the bar and shows the current
        // speed percentage rather than the next one.
        if (lvNow == lvMax)
        {
            GetNode("processBar").SetActive(false);
            sprGo = GetNode("title");
            sprGo.SetSprite_Image(GameManager.M_SpriteAtlas.GetSprite("ui", "copy_waiter"));
            sprGo = GetNode("num");
            sprGo.SetText(string.Format("+{0}%", speedPct));
        }

        // Every Text under btnGroup gets the cost, so the enabled, disabled and max buttons all
        // show the same number.
        foreach (var priceText in objBtnGroup.transform.GetComponentsInChildren<Text>())
        {
            priceText.text = upgradeConsume.ToLargeNum();
        }

        // The red point shows only when the upgrade is affordable.
        GetNode("redPoint").SetActive(isEnableUpgrade);
        // The particle effect plays after OnWaiterUpgradeClick returns.
        GetNode("btn_enable").SetListener_Button(() =>
        {
            OnWaiterUpgradeClick();
            GetNode("eff_click").GetComponent<ParticleSystem>().Play();
        });

    }

    /// <summary>
    /// Follows the same flow as SetWaiterUpgrade, but uses chef level, chef count, chef speed and
    /// the "cook" sprites.
    /// </summary>
    void SetChefUpgrade()
    {
        MapLevelRt barRt = MapLevelLib.GetRtById(barId);
        if ((barRt == null) || (barRt.Bar == null)) return;
        int lvNow = barRt.ChefLevel;
        int lvMax = barRt.ProtoData.MaxChefLevel;
        int upgradeConsume = barRt.ProtoData.ChefUpgradeConsume(lvNow);
        int speedPct = barRt.ProtoData.ChefSpeedIncreasePct(lvNow);
        int speedPctNext = barRt.ProtoData.ChefSpeedIncreasePct(lvNow + 1);
        int speedMaxValue = barRt.ProtoData.ChefSpeedIncreasePct(lvMax);
        int chefCount = barRt.ProtoData.ChefCount(lvNow);
        int chefCountNext = barRt.ProtoData.ChefCount(lvNow + 1);
        bool isEnableUpgrade = upgradeConsume > 0 && (GameManager.M_DataRt.UpgradeMoneyAmount >= upgradeConsume);
        bool isUnableUpgrade = upgradeConsume > 0 && (GameManager.M_DataRt.UpgradeMoneyAmount < upgradeConsume);
        bool maxLv = (lvNow == lvMax);

        GetNode("btn_enable").SetActive(isEnableUpgrade);
        GetNode("btn_unable").SetActive(isUnableUpgrade);
        GetNode("btn_maxLv").SetActive(lvNow == lvMax);
        Sprite sprite = null;
        sprite = GameManager.M_SpriteAtlas.GetSprite("ui",
            isUnableUpgrade ? "bg_information_pressed" : "bg_information");
        GameObject sprGo = GetNode("bg");
        sprGo.SetSprite_Image(sprite);

        sprite = GameManager.M_SpriteAtlas.GetSprite("ui",
            isUnableUpgrade ? "cook_pressed" : "cook");
        sprGo = GetNode("icon");
        sprGo.SetSprite_Image(sprite);

        sprite = GameManager.M_SpriteAtlas.GetSprite("ui",
            isUnableUpgrade ? "progress_bg_information_pressed" : "progress_bg_information");
        sprGo = GetNode("processBar");
        sprGo.SetSprite_Image(sprite);

        sprite = GameManager.M_SpriteAtlas.GetSprite("ui",
            isUnableUpgrade ? "progress_information_pressed" : "progress_information");
        sprGo = GetNode("process");
        sprGo.SetSprite_Image(sprite);

        GameObject objBtnGroup = GetNode("btnGroup");

        // Here the count is formatted with ToString, whereas the waiter card uses ToLargeNum.
        if (chefCountNext > chefCount)
        {
            sprGo = GetNode("title");
            sprGo.SetSprite_Image(GameManager.M_SpriteAtlas.GetSprite("ui", "copy_cook_num"));
            sprGo = GetNode("num");
            sprGo.SetText(chefCountNext.ToString());
            GetNode("processBar").SetActive(false);
        }
        else if (speedPctNext > speedPct)
        {
            sprGo = GetNode("title");
            sprGo.SetSprite_Image(GameManager.M_SpriteAtlas.GetSprite("ui", "copy_cook"));
            sprGo = GetNode("num");
            sprGo.SetText(string.Format("+{0}%", speedPctNext));
            GetNode("processBar").SetActive(true);
            sprGo = GetNode("process");
            sprGo.SetProcess_Image(barRt.ProtoData.ChefLvlUpPro(lvNow));
        }

        // The same max-level override as on the waiter card.
        if (lvNow == lvMax)
        {
            GetNode("processBar").SetActive(false);
            sprGo = GetNode("title");
            sprGo.SetSprite_Image(GameManager.M_SpriteAtlas.GetSprite("ui", "copy_cook"));
            sprGo = GetNode("num");
            sprGo.SetText(string.Format("+{0}%", speedPct));
        }

        foreach (var priceText in objBtnGroup.transform.GetComponentsInChildren<Text>())
        {
            priceText.text = upgradeConsume.ToLargeNum();
        }

        GetNode("redPoint").SetActive(isEnableUpgrade);
        GetNode("btn_enable").SetListener_Button(() =>
        {
            OnChefUpgradeClick();
            GetNode("eff_click").GetComponent<ParticleSystem>().Play();
        });
    }

    void SetMarketingUpgrade()
    {
        MapLevelRt barRt = MapLevelLib.GetRtById(barId);
        if ((barRt == null) || (barRt.Bar == null)) return;
        // Marketing has no count step: it always shows a percentage and a progress fill.
        int lvNow = barRt.AdLevel;
        int lvMax = barRt.ProtoData.MaxAdLevel;
        int upgradeConsume = barRt.ProtoData.AdUpgradeConsume(lvNow);
        int customerAddedPct = barRt.ProtoData.CustomerProSpeedIncreasePct(lvNow);
        int customerAddedPctNext = barRt.ProtoData.CustomerProSpeedIncreasePct(lvNow + 1);
        int customerAddedPctMax = barRt.ProtoData.CustomerProSpeedIncreasePct(lvMax);
        bool isEnableUpgrade = upgradeConsume > 0 && (GameManager.M_DataRt.UpgradeMoneyAmount >= upgradeConsume);
        bool isUnableUpgrade = upgradeConsume > 0 && (GameManager.M_DataRt.UpgradeMoneyAmount < upgradeConsume);
        bool maxLv = (lvNow == lvMax);
        GetNode("btn_enable").SetActive(isEnableUpgrade);
        GetNode("btn_unable").SetActive(isUnableUpgrade);
        GetNode("btn_maxLv").SetActive(lvNow == lvMax);
        Sprite sprite = null;
        sprite = GameManager.M_SpriteAtlas.GetSprite("ui",
            isUnableUpgrade ? "bg_information_pressed" : "bg_information");
        GameObject sprGo = GetNode("bg");
        sprGo.SetSprite_Image(sprite);

        sprite = GameManager.M_SpriteAtlas.GetSprite("ui",
            isUnableUpgrade ? "customer_pressed" : "customer");
        sprGo = GetNode("icon");
        sprGo.SetSprite_Image(sprite);

        sprite = GameManager.M_SpriteAtlas.GetSprite("ui",
            isUnableUpgrade ? "progress_bg_information_pressed" : "progress_bg_information");
        sprGo = GetNode("processBar");
        sprGo.SetSprite_Image(sprite);

        sprite = GameManager.M_SpriteAtlas.GetSprite("ui",
            isUnableUpgrade ? "progress_information_pressed" : "progress_information");
        sprGo = GetNode("process");
        sprGo.SetSprite_Image(sprite);



        GameObject objBtnGroup = GetNode("btnGroup");

        // sprGo still refers to the "process" node here. The fill compares the current bonus to
        // the max bonus, each offset by 100: for 20% now and 100% at max, (20+100)/(100+100) =
        // 0.6. At max level the two are equal, so the fill is 1.
        sprGo.SetProcess_Image((float)(customerAddedPct + 100) / (customerAddedPctMax + 100));

        // Shows the next level's bonus, or the current one at max level.
        GetNode("num").SetText(string.Format("+{0}%", maxLv ? customerAddedPct : customerAddedPctNext));

        // The progress bar shows on every level below max.
        GetNode("processBar").SetActive(lvNow != lvMax);

        foreach (var priceText in objBtnGroup.transform.GetComponentsInChildren<Text>())
        {
            priceText.text = upgradeConsume.ToLargeNum();
        }
        GetNode("redPoint").SetActive(isEnableUpgrade);

        GetNode("btn_enable").SetListener_Button(() =>
        {
            OnMarketingUpgradeClick();
            GetNode("eff_click").GetComponent<ParticleSystem>().Play();
        });
    }

    public void OnWaiterUpgradeClick()
    {
        // The bar is looked up by barId at click time; if the runtime or its Bar is missing, the
        // click does nothing.
        MapLevelRt barRt = MapLevelLib.GetRtById(barId);
        if ((barRt != null) && (barRt.Bar != null))
        {
            barRt.Bar.UpgradeWaiter();
        }
    }

    public void OnChefUpgradeClick()
    {
        MapLevelRt barRt = MapLevelLib.GetRtById(barId);
        if ((barRt != null) && (barRt.Bar != null))
        {
            barRt.Bar.UpgradeChef();
        }
    }

    public void OnMarketingUpgradeClick()
    {
        MapLevelRt barRt = MapLevelLib.GetRtById(barId);
        if ((barRt != null) && (barRt.Bar != null))
        {
            barRt.Bar.UpgradeMarketing();
        }
    }
}
