/*
 * StarLevel lights the first starLevel children with one ui-atlas sprite and shades the rest. The
 * detail panel takes a specialty id and level from its arguments and passes them to its
 * SpecialtyCard in detail mode.
 */
using UnityEngine;

public class StarLevel : Node
{
    static string star_light = "icon_paw_light";
    static string star_shadow = "icon_paw_shadow";
    public void SetStarLevel(int starLevel)
    {
        var lightStar = GameManager.M_SpriteAtlas.GetSprite("ui", star_light);
        var shadowStar = GameManager.M_SpriteAtlas.GetSprite("ui", star_shadow);
        for (int i = 0; i < this.transform.childCount; i++)
        {
            var node = this.transform.GetChild(i);
            // With five children, level 3 lights indices 0–2. Zero or a negative level lights
            // none, and a level above the child count lights all of them.
            if (i < starLevel)
            {
                node.gameObject.SetSprite_Image(lightStar);
            }
            else
                node.gameObject.SetSprite_Image(shadowStar);
        }
    }
}

public class Panel_specialtyDetail : BasePanel
{
    protected override void OnEnter(params object[] objs)
    {
        // objs[0] must be a string and objs[1] an int, or these casts throw.
        string specialtyProtoId = (string)objs[0];
        int level = (int)objs[1];

        GetNode("btn_close").SetListener_Button(OnClose);


        GetNode("card").GetComponent<SpecialtyCard>().SetCard(specialtyProtoId, level, SpecialtyCardMode.detail);
    }

    protected override void OnExit()
    {

    }

    void OnClose()
    {
        GameManager.M_UI.PopPanel();
    }
}
