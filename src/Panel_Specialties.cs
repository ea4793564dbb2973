/*
 * Builds the specialty collection grid on each entry. Each group in SpeDishesLib.ProtoDishes gets
 * a header row, and its dishes are laid out three per row, with row prefabs cloned under their
 * parents as needed. Dishes the player has not leveled appear as locked placeholders. With fewer
 * than four groups, locked placeholder groups of five dishes pad the list to four. Clicking an
 * unlocked dish pushes the specialty detail panel with its id and level.
 */
using UnityEngine;

public class Panel_Specialties : BasePanel
{
    protected override void OnEnter(params object[] objs)
    {
        InitUI(objs);
    }

    protected override void OnExit()
    {

    }

    void InitUI(params object[] objs)
    {
        GetNode("close").SetListener_Button(CloseUI);

        int i = 0;
        foreach (var kv in SpeDishesLib.ProtoDishes)
        {
            var group = SpeDishesLib.GetDishGroupById(kv.Key);

            // The first group reuses the existing rowTop1 node. Later groups clone rowTopPrefab,
            // and each clone is appended after the earlier ones.
            GameObject rowTop = GetNode("rowTop1");
            if (i != 0)
            {
                rowTop = GameObject.Instantiate(GetNode("rowTopPrefab"), GetNode("rowTopPrefab").transform.parent);
                rowTop.SetActive(true);
            }
            rowTop.transform.Find("midBack").Find("groupName").gameObject.SetText(group.Name);

            foreach (var pair in kv.Value)
            {
                // Copied to a local so each button's closure opens its own dish id.
                string specialtyKey = pair.Key;
                var row = rowTop.transform.Find("Specialties");
                // A row is full at three children, so a group's fourth dish starts a cloned
                // rowPrefab row. Example: five dishes put three in the header row and two in one
                // extra row.
                if (row.childCount >= 3)
                {
                    rowTop = GameObject.Instantiate(GetNode("rowPrefab"), GetNode("rowPrefab").transform.parent);
                    rowTop.SetActive(true);
                    row = rowTop.transform.Find("Specialties");
                }
                var dish = GameObject.Instantiate(GetNode("dishPrefab"), row);
                dish.SetActive(true);
                int level = GameManager.M_DataRt.PlayerData.GetSpecialtyLevel(pair.Key);
                var emptySprite = GameManager.M_SpriteAtlas.GetSprite("ui", "icon_shaokao_empty");
                var dishSprite = GameManager.M_SpriteAtlas.GetSprite("food", pair.Value.Pic);

                // Level 0 means not obtained: empty icon, "???" name and a disabled button.
                dish.transform.Find("icon").gameObject.SetSprite_Image(level>0?dishSprite : emptySprite);
                dish.transform.Find("stars").GetComponent<StarLevel>().SetStarLevel(level);
                dish.transform.Find("name").gameObject.SetText(level>0? pair.Value.Name : "???");
                dish.SetInteractable_Button(level>0);
                dish.SetListener_Button(() =>
                {
                    OnDishClick(specialtyKey);
                });
            }
            i++;
        }

        // Example: two groups add two padding groups, each with five locked dishes split three and
        // two across rows.
        if (SpeDishesLib.ProtoDishes.Count < 4)
        {
            for (int index = 0; index < 4 - SpeDishesLib.ProtoDishes.Count; index++)
            {
                GameObject rowTop = GameObject.Instantiate(GetNode("rowTopPrefab"), GetNode("rowTopPrefab").transform.parent);
                rowTop.SetActive(true);
                rowTop.transform.Find("midBack").Find("groupName").gameObject.SetText("神秘菜肴");
                for (int j = 0; j < 5; j++)
                {
                    var row = rowTop.transform.Find("Specialties");
                    if (row.childCount >= 3)
                    {
                        rowTop = GameObject.Instantiate(GetNode("rowPrefab"), GetNode("rowPrefab").transform.parent);
                        rowTop.SetActive(true);
                        row = rowTop.transform.Find("Specialties");
                    }
                    var dish = GameObject.Instantiate(GetNode("dishPrefab"), row);
                    dish.SetActive(true);
                    int level = 0;
                    var emptySprite = GameManager.M_SpriteAtlas.GetSprite("ui", "icon_shaokao_empty");

                    dish.transform.Find("icon").gameObject.SetSprite_Image(emptySprite);
                    dish.transform.Find("stars").GetComponent<StarLevel>().SetStarLevel(level);
                    dish.transform.Find("name").gameObject.SetText("???");
                    dish.SetInteractable_Button(false);
                    dish.SetListener_Button(null);
                }
            }
        }
        

    }

    void OnDishClick(string specialtyProtoId)
    {
        int level = GameManager.M_DataRt.PlayerData.GetSpecialtyLevel(specialtyProtoId);
        GameManager.M_UI.PushPanel(UIPanelType.specialtyDetail,specialtyProtoId,level);
    }

    void CloseUI()
    {
        GameManager.M_UI.PopPanel();
    }
}
