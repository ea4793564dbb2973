/*
 * Sells merchandise priced in gold_fish, each paying out silver_fish worth a number of minutes of
 * income. InitUI pairs each ShopLib.MerchandiseDict entry with the cardList child at the same
 * index and records the proto-to-card mapping. gold_fish Income and Expenses events re-run InitUI
 * so cards reflect affordability. Confirming a purchase spends the price, adds the income and
 * flies a pooled group of fish icons toward the main panel's silver fish icon.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MerchandiseCard : Node
{
    /// <summary>
    /// objs[0] must be a MerchandiseProto. ConversionTime is divided by 60 with integer division
    /// for the label, so 1800 shows 30 and 90 shows 1.
    /// </summary>
    public void Set(params object[] objs)
    {
        MerchandiseProto proto = (MerchandiseProto)objs[0];

        GetNode("txt_price").SetText(proto.Price.ToString());
        GetNode("txt_time").SetText(string.Format("{0}分钟收益", proto.ConversionTime / 60));

        // The card counts as affordable when the price is at most the gold_fish balance. A price
        // of 50 with a balance of 50 enables the button.
        if (!(proto.Price > GameManager.M_DataRt.PlayerData.GetMoneyAmount("gold_fish")))
        {
            GetNode("txt_price").SetColor_Text(Util_Normal.ColorPriceText);
            GetNode("txt_price").SetColor_TextOutline(Util_Normal.ColorPriceTextOutline);

            gameObject.SetInteractable_Button(true);
        }
        else
        {
            GetNode("txt_price").SetColor_Text(Util_Normal.ColorGoldFishNotEnough);
            GetNode("txt_price").SetColor_TextOutline(Util_Normal.ColorGoldFishNotEnough);

            gameObject.SetInteractable_Button(false);
        }
    }
}
public class Panel_Shop : BasePanel
{
    protected override void OnEnter(params object[] objs)
    {
        GetNode("btn_close").SetListener_Button(OnClose);
        InitUI(objs);
    }

    protected override void RegisterMsg()
    {
        EventHelper.AddListener<string, long, bool>(GameEventType.Income, OnIncome);
        EventHelper.AddListener<string, long>(GameEventType.Expenses, OnExpenses);
    }
    protected override void UnRegisterMsg()
    {
        EventHelper.RemoveListener<string, long, bool>(GameEventType.Income, OnIncome);
        EventHelper.RemoveListener<string, long>(GameEventType.Expenses, OnExpenses);
    }

    void InitUI(params object[] objs)
    {
        int index = 0;
        // Cards are matched by enumeration order. cardList needs at least as many children as the
        // dictionary has entries, or GetChild throws.
        foreach (var proto in ShopLib.MerchandiseDict)
        {
            var singleCard = GetNode("cardList").transform.GetChild(index).GetComponent<MerchandiseCard>();
            singleCard.Set(proto.Value);
            singleCard.gameObject.SetListener_Button(() =>
            {
                // proto is the foreach variable, which C# scopes per iteration, so each card's
                // lambda keeps its own entry.
                OnClickCard(proto.Value);
            });

            // Only the first card per proto is stored, so re-running InitUI does not hit a
            // duplicate key in Add.
            if (!proto_card.ContainsKey(proto.Value))
            {
                proto_card.Add(proto.Value, singleCard);
            }
            index++;
        }
    }

    Dictionary<MerchandiseProto, MerchandiseCard> proto_card = new Dictionary<MerchandiseProto, MerchandiseCard>();

    void OnClickCard(MerchandiseProto proto)
    {
        Confirm_Cancel_Msg confirmMsg = new Confirm_Cancel_Msg();
        // When the player cannot afford it, the message is pushed with default fields and no
        // confirm callback.
        if (!(proto.Price > GameManager.M_DataRt.PlayerData.GetMoneyAmount("gold_fish")))
        {
            confirmMsg.content = string.Format("确定用{0}金鱼购买{1}分钟的产出吗？", proto.Price, proto.ConversionTime / 60);
            confirmMsg.showCancelBtn = true;
            confirmMsg.showConfirmBtn = true;
            confirmMsg.confirmCall = () => OnPurchaseConfirm(proto);
        }
        GameManager.M_UI.PushPanel(UIPanelType.msg, confirmMsg);
    }

    void OnPurchaseConfirm(MerchandiseProto proto)
    {
        // The reward only follows a successful ConsumeMoney, so the balance is checked again at
        // purchase time.
        if (GameManager.M_Main.GeneralContral.ConsumeMoney("gold_fish", proto.Price))
        {
            // Multiplication comes before division. An income of 120 per minute with
            // ConversionTime 1800 gives 120*1800/60 = 3600.
            long increaseMoney = MapLevelLib.GetIncomePerMinu() * proto.ConversionTime / 60;
            GameManager.M_Main.GeneralContral.AddMoney("silver_fish", increaseMoney, true);
            Fly(proto_card[proto].gameObject);
        }
    }




    void OnExpenses(string currentId,long expenseNum)
    {
        if (currentId == "gold_fish")
        {
            InitUI();
        }
    }

    public void OnIncome(string currentId,long amount,bool refreshMoneyAtonce)
    {
        if (currentId == "gold_fish")
        {
            InitUI();
        }
    }

    void OnClose()
    {
        GameManager.M_UI.PopPanel();
    }

    protected override void OnExit()
    {

    }


    void Fly(GameObject card)
    {
        GameObject fishGroup = NewFishGroup();
        fishGroup.transform.position = card.transform.Find("Icon").transform.TransformPoint(Vector3.zero);

        Panel_Main panel = (Panel_Main)GameManager.M_UI.GetPanel(UIPanelType.main);
        // The fallback target is 667 units up from this panel's origin. It is converted into the
        // group's local space because the children move with DOLocalMove.
        Vector3 end = fishGroup.transform.InverseTransformPoint(transform.TransformPoint(new Vector3(0, 667, 0)));
        if (panel != null)
        {
            GameObject target = panel.SilverFishIcon;
            end = fishGroup.transform.InverseTransformPoint(target.transform.TransformPoint(Vector3.zero));
        }

        fishGroup.SetActive(true);
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < fishGroup.transform.childCount; i++)
        {
            // Children are looked up by name icon0, icon1 and so on, so every index needs a
            // matching child.
            Transform child = fishGroup.transform.Find(string.Format("icon{0}", i));
            // Speed is fixed, so duration grows with distance: 400 units takes 400*0.8/200 = 1.6
            // s. Each child starts 0.08 s after the previous one.
            float duration = (child.localPosition - end).magnitude * 0.8f / 200;
            seq.Insert(i * 0.08f, child.DOLocalMove(end, duration, false));

            if (i == fishGroup.transform.childCount - 1)
            {
                // Recycling is attached once, on the last child, to the whole sequence's
                // completion.
                seq.onComplete += () =>
                {
                    RecycleFishGroup(fishGroup);
                };
            }
        }
    }

    GameObject NewFishGroup()
    {
        if (pool.Count > 0)
        {
            return pool.Dequeue();
        }
        else
        {
            // Clones the template fishGroup node under the same parent.
            return GameObject.Instantiate(GetNode("fishGroup"), GetNode("fishGroup").transform.parent);
        }
    }

    void RecycleFishGroup(GameObject fishGroup)
    {
        fishGroup.SetActive(false);
        // The pool holds at most five groups. When more than four are queued, the returning group
        // is destroyed instead.
        if (pool.Count > 4)
        {
            GameObject.Destroy(fishGroup);
        }
        else
        {
            // Each child's position and scale is restored from the template child at the same
            // index, so the next flight starts from the original layout.
            for (int i = 0; i < fishGroup.transform.childCount; i++)
            {
                Transform childA = GetNode("fishGroup").transform.GetChild(i);
                Transform childB = fishGroup.transform.GetChild(i);
                childB.localScale = childA.localScale;
                childB.localPosition = childA.localPosition;
            }
            pool.Enqueue(fishGroup);
        }
    }

    Queue<GameObject> pool = new Queue<GameObject>();
}
