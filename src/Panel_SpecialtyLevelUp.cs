/*
 * Presents specialties one after another, each as a newly obtained dish or as a level-up.
 * Panel_specialtyLevelUp takes a list of proto ids and looks up each one's current level. It fills
 * one SpecialtyCard at level 1, or a before-and-after pair at higher levels. Closing moves to the
 * next id and pops the panel after the last. SpecialtyCard sets name, stars and icon, then shows
 * either full detail with upgrade progress or a compact price, depending on its mode.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialtyCard : Node
{
    string specialtyProtoId;
    int level;
    SpecialtyCardMode mode;
    /// <summary>
    /// Expects an id string, an int level and a SpecialtyCardMode. An unknown id returns with the
    /// card left as it was.
    /// </summary>
    public void SetCard(params object[] objs)
    {
        specialtyProtoId = (string)objs[0];
        level = (int)objs[1];
        mode = (SpecialtyCardMode)objs[2];

        var proto = SpeDishesLib.GetProtoById(specialtyProtoId);
        if (proto == null)
            return;

        GetNode("name").SetText(proto.Name);
        GetNode("starLevel").GetComponent<StarLevel>().SetStarLevel(level);
        GetNode("icon").SetSprite_Image(GameManager.M_SpriteAtlas.GetSprite("food", proto.Pic));

        switch (mode)
        {
            case SpecialtyCardMode.detail:
                SetNormalCard();
                break;
            case SpecialtyCardMode.levelUp:
                SetLevelUpCard();
                break;
        }
    }

    void SetNormalCard()
    {
        GetNode("panel_levelUp").SetActive(true);
        GetNode("panel_price2").SetActive(false);

        var proto = SpeDishesLib.GetProtoById(specialtyProtoId);
        if (proto == null)
            return;

        var price = string.Format("售价：{0}秒当前场景收益", proto.GetPriceTime(level));

        GetNode("price1").SetText(price);
        GetNode("desc").SetText(StringLib.GetString(proto.Des));

        // A level equal to the LevelUpList count is the top level and hides the upgrade section.
        if (level == proto.LevelUpList.Count)//最高级
        {
            GetNode("MaxLevel").SetActive(true);
            GetNode("panel_levelUp").SetActive(false);
        }
        else
        {
            GetNode("MaxLevel").SetActive(false);
            GetNode("panel_levelUp").SetActive(true);
            GetNode("starLevel2").GetComponent<StarLevel>().SetStarLevel(level);
            GetNode("starLevelNext").GetComponent<StarLevel>().SetStarLevel(level + 1);

            // Progress is counted within the current level, from GetCountToLevel(level) up to
            // GetCountToLevel(level + 1). Example: a floor of 10, a ceiling of 30 and 18 owned
            // show 8/20 with the bar at 0.4.
            long curCount = GameManager.M_DataRt.PlayerData.GetSpecialtyCount(specialtyProtoId);
            long floorCount = proto.GetCountToLevel(level);
            long ceilingCount = proto.GetCountToLevel(level + 1);
            int countInLevel = (int)(curCount - floorCount);
            int countForLevel = (int)(ceilingCount - floorCount);
            float progress = (float)(countInLevel) / countForLevel;
            GetNode("processBar").SetProcess_Image(progress);
            GetNode("processText").SetText(string.Format("{0}/{1}", countInLevel, countForLevel));

            string priceUpTo = string.Format("售价升至{0}秒当前场景收益", proto.GetPriceTime(level + 1));
            GetNode("priceUpTo").SetText(priceUpTo);
        }
    }

    /// <summary>
    /// Used in the comparison view: hides the upgrade section and shows only the price at the given
    /// level.
    /// </summary>
    void SetLevelUpCard()
    {
        var proto = SpeDishesLib.GetProtoById(specialtyProtoId);
        if (proto == null)
            return;

        GetNode("panel_levelUp").SetActive(false);
        GetNode("panel_price2").SetActive(true);
        GetNode("price2").SetText(string.Format("{0}秒\n当前场景\n收益", proto.GetPriceTime(level)));
    }
}
public class Panel_specialtyLevelUp : BasePanel
{
    List<string> idList = null;
    int index;

    protected override void OnEnter(params object[] objs)
    {
        // objs[0] must be a non-empty List<string>, since InitUI reads idList[0] at once.
        idList = (List<string>)objs[0];
        index = 0;

        GetNode("btn_close").SetListener_Button(OnClose);

        InitUI();
    }

    void InitUI()
    {
        string specialtyProtoId = idList[index];
        int level = GameManager.M_DataRt.PlayerData.GetSpecialtyLevel(specialtyProtoId);
        // Level 1 is treated as just obtained. Higher levels show the previous level beside the
        // current one.
        if (level == 1)
        {
            GetNode("panel_get").SetActive(true);
            GetNode("panel_levelUp").SetActive(false);
            GetNode("card").GetComponent<SpecialtyCard>().SetCard(specialtyProtoId, level, SpecialtyCardMode.detail);
        }
        else
        {
            GetNode("panel_get").SetActive(false);
            GetNode("panel_levelUp").SetActive(true);
            GetNode("card_cur").GetComponent<SpecialtyCard>().SetCard(specialtyProtoId, level-1,SpecialtyCardMode.levelUp);
            GetNode("card_next").GetComponent<SpecialtyCard>().SetCard(specialtyProtoId, level,SpecialtyCardMode.levelUp);
        }
    }


    protected override void OnExit()
    {

    }

    void OnClose()
    {
        // Each close advances to the next id, and the panel pops after the last.
        index++;
        if (index >= idList.Count)
            GameManager.M_UI.PopPanel();
        else
            InitUI();
    }
}
