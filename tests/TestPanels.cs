// Test helper: stands in for the UI panel prefabs the Unity editor would hold
// (Prefabs/UI/Panels/{0}/panel_{0}): each panel with its component, the named child
// nodes its code looks up (GetNode / transform.Find) and its serialized fields.
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class TestPanels
{
    // Node spec: "path:kinds" separated by spaces. Path segments by '/', a leading '-' makes
    // the node inactive, "name#N" makes N nodes name0..name{N-1}.
    // Kinds: T Text, O Outline, B Button, I Image, G Toggle, P ParticleSystem,
    // K SkeletonAnimation; "@part" builds one of the parts below (children, then its component).
    public const int DishCount = 4, MerchandiseCount = 3, MapPointCount = 30, MapIconCount = 10, GuidePosCount = 3;

    static readonly (UIPanelType type, Type panel, string nodes)[] Panels =
    {
        (UIPanelType.main, typeof(Panel_Main),
            "icon_silverFish:I icon_goldFish:I btn_test:B btn_fish:BI btn_fish/Text:TO btn_specialty:B btn_shop:B btn_head:B btn_map:B " +
            "-btn_superEater:B btn_superEater/txt_seCountDown:T panel_upTab txt_name:T txt_num_incomePM:T txt_num_silverFish:T txt_num_goldFish:T " +
            "txt_roleLv:T -btn_roleLvUp:B process_panel/process_exp:I -panel_hotSpeedUp panel_hotSpeedUp/number:T panel_hotSpeedUp/icon:I -eff_hotSpeedUp " +
            "panel_hairball/icon:I panel_hairball/Text:T panel_hairball/Progress:I panel_hairball/Button:B -eff_openChest " +
            "panel_catmint/icon:I panel_catmint/Text:T panel_catmint/Progress:I panel_catmint/Button:B -eff_hotButton " +
            "panel_dishes/dish#" + DishCount + ":@dish panel_waiter:@upgrade panel_chef:@upgrade panel_customer:@upgrade " +
            "eff_addWaiter:P eff_addChef:P -ActionNode:I guide#" + GuidePosCount),
        (UIPanelType.guide, typeof(Panel_Guide), "waite_text:T btn_skip:B btn_next:B butterfly:I tipPanel/tip:T"),
        (UIPanelType.msg, typeof(Panel_Msg), "txt_title:T txt_content:T btn_confirm:B btn_cancel:B"),
        (UIPanelType.mapThrough, typeof(Panel_MapThrough), "txt_award:T btn_getDouble:B btn_get:B -skeAni_cat:K -skeAni_fish:K"),
        (UIPanelType.roleUpgrade, typeof(Panel_RoleUpgrade), "txt_level:T txt_award_silverFish:T btn_getDouble:B btn_get:B eff_levelUp:P eff_levelUp1:P"),
        (UIPanelType.openChest, typeof(Panel_OpenChest), "GetAward:B DoubleAward:B CardList/-RewardCard:@reward"),
        (UIPanelType.recieveSuperEater, typeof(Panel_RecieveSuperEater), "btn_recieve:B btn_refuse:B"),
        (UIPanelType.specialty, typeof(Panel_Specialties),
            "close:B rows/rowTop1/midBack/groupName:T rows/rowTop1/Specialties rows/-rowTopPrefab/midBack/groupName:T " +
            "rows/rowTopPrefab/Specialties rows/-rowPrefab/Specialties -dishPrefab:@specialtyDish"),
        (UIPanelType.specialtyDetail, typeof(Panel_specialtyDetail), "btn_close:B card:@specialtyCard"),
        (UIPanelType.specialtyLevelUp, typeof(Panel_specialtyLevelUp),
            "btn_close:B panel_get/card:@specialtyCard panel_levelUp/card_cur:@specialtyCard panel_levelUp/card_next:@specialtyCard"),
        (UIPanelType.shop, typeof(Panel_Shop), "btn_close:B cardList/card#" + MerchandiseCount + ":@merchandise -fishGroup/icon#5:I"),
        (UIPanelType.roleInfo, typeof(Panel_RoleInfo),
            "close:B allEarnings:T toggle_music:G toggle_music/Text:T toggle_sound:G toggle_sound/Text:T btn_reset:B btn_reset2:B"),
        (UIPanelType.map, typeof(Panel_Map), "btn_close:B posPoints/p#" + MapPointCount + ":I mapIcons/m#" + MapIconCount + ":I cat:I"),
        (UIPanelType.mainFish, typeof(Panel_MainFish), "btn_leaveWithRewards:B num_silverFish:T num_goldFish:T num_specialty:T num_boomRate:T"),
        (UIPanelType.itemShow, typeof(Panel_ItemShow), "btn_close:B rewardCard:@reward"),
        (UIPanelType.revive, typeof(Panel_Revive), "btn_revive:B btn_leave:B silverFishCard:@reward goldFishCard:@reward specialtyCard:@reward revive_tip"),
        (UIPanelType.acquire, typeof(Panel_Acquire), "GetAward:B DoubleAward:B CardList/-RewardCard:@reward"),
        (UIPanelType.award, typeof(Panel_Award), "txt_title:T icon:I txt_award:T btn_get:B btn_getDouble:B"),
        (UIPanelType.more, typeof(Panel_More), "close:B skeAni_bear:K -panel_show/image_pleaseExpect:I"),
    };

    static readonly Dictionary<string, (Type component, string nodes)> Parts = new Dictionary<string, (Type, string)>
    {
        ["reward"] = (typeof(RewardCard), "Icon:I Num:T"),
        ["stars"] = (typeof(StarLevel), "star#5:I"),
        ["merchandise"] = (typeof(MerchandiseCard), ":B Icon:I txt_price:TO txt_time:T"),
        ["specialtyDish"] = (null, ":BI icon:I stars:@stars name:T"),
        ["specialtyCard"] = (typeof(SpecialtyCard),
            "name:T icon:I starLevel:@stars price1:T desc:T MaxLevel panel_levelUp/starLevel2:@stars panel_levelUp/starLevelNext:@stars " +
            "panel_levelUp/processBar:I panel_levelUp/processText:T panel_levelUp/priceUpTo:T panel_price2/price2:T"),
        ["dish"] = (typeof(DishPanel),
            "icon:I lock process:I btnGroup/btn_enable:B btnGroup/btn_enable/Text:T btnGroup/btn_locked/Text:T btnGroup/btn_unable/Text:T " +
            "btnGroup/btn_maxLv redPoint eff_click:P eff_levelUp:P -tip:T"),
        ["upgrade"] = (typeof(UpgradePanel),
            "bg:I icon:I title:I num:T processBar:I processBar/process:I btnGroup/btn_enable:B btnGroup/btn_enable/Text:T " +
            "btnGroup/btn_unable/Text:T btnGroup/btn_maxLv redPoint eff_click:P"),
    };

    public static string PanelPath(UIPanelType type)
    {
        return string.Format("Prefabs/UI/Panels/{0}/panel_{0}", type);
    }

    /// <summary>Builds every panel prefab (under an inactive holder, as prefab assets are not live) and registers it.</summary>
    public static void RegisterAll()
    {
        // the award push debounce clears itself by a timer; TestWorld drops the timers of the last test
        typeof(GameManager_UI).GetField("isPushing", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
        GameObject holder = new GameObject("TestPanels");
        holder.SetActive(false);
        foreach (var p in Panels)
        {
            GameObject root = NewNode("panel_" + p.type, holder.transform);
            Build(root, p.nodes);
            root.AddComponent(p.panel);
            if (p.type == UIPanelType.main)
            {
                var guides = new List<Transform>();
                for (int i = 0; i < GuidePosCount; i++) guides.Add(root.transform.Find("guide" + i));
                TestWorld.SetField(root.GetComponent<Panel_Main>(), "guidePosList", guides);
            }
            Resources.Register(PanelPath(p.type), root);
        }
    }

    static void Build(GameObject root, string spec)
    {
        foreach (string item in spec.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            int colon = item.IndexOf(':');
            string path = colon < 0 ? item : item.Substring(0, colon);
            string kinds = colon < 0 ? "" : item.Substring(colon + 1);
            string[] segs = path.Length == 0 ? new string[0] : path.Split('/');
            Transform parent = root.transform;
            for (int s = 0; s < segs.Length - 1; s++) parent = Child(parent, segs[s]).transform;
            if (segs.Length == 0)
            {
                AddKinds(root, kinds);
                continue;
            }
            string last = segs[segs.Length - 1];
            int hash = last.IndexOf('#');
            if (hash < 0)
            {
                AddKinds(Child(parent, last), kinds);
                continue;
            }
            int n = int.Parse(last.Substring(hash + 1));
            for (int i = 0; i < n; i++) AddKinds(Child(parent, last.Substring(0, hash) + i), kinds);
        }
    }

    // the child of that name, made when missing ('-' prefix: inactive)
    static GameObject Child(Transform parent, string seg)
    {
        bool inactive = seg.StartsWith("-");
        string name = inactive ? seg.Substring(1) : seg;
        Transform found = parent.Find(name);
        if (found != null) return found.gameObject;
        GameObject go = NewNode(name, parent);
        if (inactive) go.SetActive(false);
        return go;
    }

    static GameObject NewNode(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        return go;
    }

    static void AddKinds(GameObject go, string kinds)
    {
        if (kinds.StartsWith("@"))
        {
            var part = Parts[kinds.Substring(1)];
            Build(go, part.nodes);
            if (part.component != null) go.AddComponent(part.component);
            return;
        }
        foreach (char k in kinds)
        {
            switch (k)
            {
                case 'T': go.AddComponent<Text>(); break;
                case 'O': go.AddComponent<Outline>(); break;
                case 'B': go.AddComponent<Button>(); break;
                case 'I': go.AddComponent<Image>(); break;
                case 'G': go.AddComponent<Toggle>(); break;
                case 'P': go.AddComponent<ParticleSystem>(); break;
                case 'K': go.AddComponent<SkeletonAnimation>(); break;
                default: throw new ArgumentException("unknown node kind " + k);
            }
        }
    }
}
