/*
 * Shows one dish of a bar level, with its icon, lock, progress, upgrade cost and matching upgrade
 * button, and plays feedback on upgrade. SetDishPanel must run first, because it stores the bar id
 * and dish index that OnDishUpgradeClick uses to find the dish again. An upgrade compares the dish
 * level before and after the bar applies it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DishPanel : Node
{
    private long barId;
    private int index;
    /// <summary>
    /// Cached resting Y, so the level-up tween lifts the icon to a fixed height and returns it to
    /// one, rather than moving by offsets from a mid-tween position.
    /// </summary>
    private float dishIconY;

    private void Awake()
    {
        dishIconY = GetNode("icon").transform.localPosition.y;
    }

    public void SetDishPanel(long barId,int index)
    {
        this.barId = barId;
        this.index = index;

        MapLevelRt mapLevelRt = MapLevelLib.GetRtById(barId);
        string dishKey = mapLevelRt.ProtoData.DishesList[index];
        int curLevel = mapLevelRt.DishLevel[dishKey];
        DishesProto dishProto = DishesLib.GetProtoById(dishKey);
        int maxLevel = dishProto.LevelUpList.Count;

        Sprite sprite = GameManager.M_SpriteAtlas.GetSprite("food", dishProto.GetSprite(curLevel));

        GetNode("icon").SetSprite_Image(sprite);

        int needConsume = dishProto.GetLevelUpConsume(curLevel);

        GetNode("lock").SetActive(curLevel == 0);
        GetNode("process").SetActive(curLevel > 0 && curLevel!=maxLevel);
        // Progress fills in blocks of five levels: level 7 gives 2/5 = 0.4, and level 10 gives 5/5
        // = 1.0 instead of empty. The bar is hidden at level 0 and at the top level.
        GetNode("process").SetProcess_Image((curLevel % 5 == 0 ? 5 : curLevel % 5) / 5f);

        long currentAmount = GameManager.M_DataRt.PlayerData.GetMoneyAmount("silver_fish");

        // At most one of these three buttons shows, and only when there is a cost: enable when
        // silver_fish covers it, locked when it does not and the dish is at level 0, unable when
        // it does not and the dish is unlocked.
        GetNode("btn_enable").SetActive(needConsume > 0 && !(currentAmount < needConsume));
        GetNode("btn_locked").SetActive(needConsume > 0 && currentAmount < needConsume && curLevel==0);
        GetNode("btn_unable").gameObject.SetActive(needConsume > 0 && currentAmount < needConsume && curLevel != 0);
        GetNode("btn_maxLv").gameObject.SetActive(curLevel>= maxLevel);
        if (needConsume > 0)
        {
            foreach (Text childText in GetNode("btnGroup").GetComponentsInChildren<Text>())
            {
                childText.text = string.Format("x {0}", BigNum.ToLargeNum(needConsume));
            }
        }

        GetNode("btn_enable").SetListener_Button(()=> {
            OnDishUpgradeClick();
            GetNode("eff_click").GetComponent<ParticleSystem>().Play();
        });
        GetNode("redPoint").SetActive(needConsume > 0 && !(currentAmount < needConsume));
    }


    public void OnDishUpgradeClick()
    {
        MapLevelRt mapLevelRt = MapLevelLib.GetRtById(barId);
        if (mapLevelRt != null && mapLevelRt.Bar != null)
        {
            string dishKey = mapLevelRt.ProtoData.DishesList[index];
            DishesProto dishProto = DishesLib.GetProtoById(dishKey);
            int curLevel = mapLevelRt.DishLevel[dishKey];
            
            // curLevel was read before this call and newLevel after it, so the check below sees
            // the level change the bar made.
            mapLevelRt.Bar.OnDishUpgrade(this.index);

            int newLevel = mapLevelRt.DishLevel[dishKey];

            if (dishProto.GetSprite(curLevel) != dishProto.GetSprite(newLevel)
                || (curLevel==0 && newLevel == 1))
            {
                //菜品有升级动画 并且播动画
                GameObject icon = GetNode("icon");
                GetNode("eff_levelUp").GetComponent<ParticleSystem>().Play();
                // The icon scales to 2 and lifts 80 units over 0.3 s, holds for 1 s, then returns
                // over 0.1 s. The price tip appears only once the icon is back in place.
                Sequence sequence = DOTween.Sequence();
                sequence.Append(icon.transform.DOScale(2, 0.3f));
                sequence.Join(icon.transform.DOLocalMoveY(dishIconY+80, 0.3f));
                sequence.AppendInterval(1);
                sequence.OnComplete(() => {
                    Sequence backSequence = DOTween.Sequence();
                    backSequence.Append(icon.transform.DOScale(1, 0.1f));
                    backSequence.Join(icon.transform.DOLocalMoveY(dishIconY, 0.1f));
                    backSequence.OnComplete(()=> tipAddPrice(dishProto.GetPrice(newLevel)));
                    backSequence.Play();
                });
                sequence.Play();
            }
            else
            {
                tipAddPrice(dishProto.GetPrice(newLevel));
            }
        }
    }

    private void tipAddPrice(int newPrice)
    {
        GameObject tip = GetNode("tip");
        tip.gameObject.SetActive(true);
        tip.GetComponent<Text>().text = BigNum.ToLargeNum(newPrice);

        Sequence sequence = DOTween.Sequence();
        // The tip rises to local Y 80 over one second, then is reset to Y 0 and hidden so the next
        // tip starts from the same spot.
        sequence.Append(tip.transform.DOLocalMoveY(80, 1));
        sequence.OnComplete(() => {
            tip.transform.localPosition = new Vector3(tip.transform.localPosition.x, 0, tip.transform.localPosition.z);
            tip.gameObject.SetActive(false);
        });
        sequence.Play();
    }
}
