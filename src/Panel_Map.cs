/*
 * Shows a map of unlock points and scene icons, places a cat at the current point, and in upgrade
 * mode animates the next unlock. OnEnter takes the mode and a proto id. InitUI colours every point
 * and icon from the unlock order and scene order looked up for that id. About 0.7 seconds later in
 * upgrade mode, Update calls DoMapUnlock once. DoMapUnlock lights the new icon and point, tweens
 * the cat along three points, then plays fireworks on the bar's scene and pops the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Map : BasePanel
{
    MapUIMode mode;
    string protoId;
    Color colorMapShadow = new Color(0, 0, 0, 0.4f);
    Color colorPointShadow1 = new Color(116 / 255f, 144 / 255f, 157 / 255f);
    Color colorPointShadow2 = new Color(149 / 255f, 115 / 255f, 115 / 255f);
    float timeIn;
    bool unlockNewScene;

    /// <summary>
    /// objs[0] must be a MapUIMode and objs[1] the proto id string; both are read before InitUI
    /// because it depends on them.
    /// </summary>
    protected override void OnEnter(params object[] objs)
    {
        mode = (MapUIMode)objs[0];
        protoId = (string)objs[1];
        InitUI();
        GetNode("btn_close").SetListener_Button(() => { GameManager.M_UI.PopPanel(); });
    }

    void InitUI()
    {
        timeIn = Time.time;
        // In upgrade mode the close button is hidden, so the panel is closed only by the
        // completion callback in DoMapUnlock.
        if (mode == MapUIMode.upgrade)
        {
            GetNode("btn_close").SetActive(false);
        }
        else
        {
            GetNode("btn_close").SetActive(true);
        }
        int orderNew = MapLevelLib.GetUnlockOrderByProtoId(protoId);
        int orderPre = orderNew - 1;

        int i = 0;
        // Points come in groups of three per unlock order, and every point before the new order's
        // first point is lit. Example: orderNew 2 lights children 0 to 5 and leaves i at 6.
        for (; i < orderNew * 3; i++)
        {
            GameObject point = GetNode("posPoints").transform.GetChild(i).gameObject;
            point.SetColor_Image(Color.white);
        }

        // 区块边缘不是常规的三点模式 
        GameObject pointNew = GetNode("posPoints").transform.GetChild(i).gameObject;
        // This is child orderNew*3, the point DoMapUnlock later whitens; in upgrade mode it starts
        // dimmed.
        pointNew.SetColor_Image((mode != MapUIMode.upgrade) ? Color.white : colorPointShadow1);
        i++;
        for (; i < GetNode("posPoints").transform.childCount; i++)
        {
            GameObject point = GetNode("posPoints").transform.GetChild(i).gameObject;
            // The remaining points alternate shadow colours by index. For example, children 7 and
            // 8 get colorPointShadow2 and child 9 gets colorPointShadow1.
            if (i % 3 == 0)
            {
                point.SetColor_Image(colorPointShadow1);
            }
            else
            {
                point.SetColor_Image(colorPointShadow2);
            }
        }

        int SceneOrder = MapLevelLib.GetSceneOrder(protoId);
        // Icons before the scene order are lit and later ones are shadowed. The icon at the scene
        // order is shadowed only in upgrade mode, where it waits for DoMapUnlock.
        for (int k = 0; k < GetNode("mapIcons").transform.childCount; k++)
        {
            GameObject mapIcon = GetNode("mapIcons").transform.GetChild(k).gameObject;
            if (k < SceneOrder)
                mapIcon.SetColor_Image(Color.white);
            else if (k == SceneOrder)
            {
                if (mode == MapUIMode.upgrade)
                    mapIcon.SetColor_Image(colorMapShadow);
                else mapIcon.SetColor_Image(Color.white);
            }
            else
                mapIcon.SetColor_Image(colorMapShadow);
        }

        if (mode == MapUIMode.upgrade)
        {
            GameObject objPre = null;
            // In upgrade mode the cat starts at the first point of the previous order; an orderPre
            // below zero falls back to child 0.
            if (orderPre >= 0)
                objPre = GetNode("posPoints").transform.GetChild(orderPre * 3).gameObject;
            else objPre = GetNode("posPoints").transform.GetChild(0).gameObject;
            // The point's world position is converted into the local space of the cat's parent, so
            // the cat lines up even when the two sit under different parents.
            Vector3 catPos = GetNode("cat").transform.parent.InverseTransformPoint(objPre.transform.TransformPoint(Vector3.zero));
            GetNode("cat").transform.localPosition = catPos;
        }
        else
        {
            GameObject objCur = null;
            // Outside upgrade mode the cat is placed directly on the new order's first point.
            if (orderNew >= 0)
                objCur = GetNode("posPoints").transform.GetChild(orderNew * 3).gameObject;
            else objCur = GetNode("posPoints").transform.GetChild(0).gameObject;
            Vector3 catPos = GetNode("cat").transform.parent.InverseTransformPoint(objCur.transform.TransformPoint(Vector3.zero));
            GetNode("cat").transform.localPosition = catPos;
        }
    }

    void Update()
    {
        // Fires once the panel has been open for 0.7 seconds in upgrade mode.
        if (mode == MapUIMode.upgrade&&Time.time-timeIn>0.7f)
        {
           DoMapUnlock();
           // Setting timeIn to float.MaxValue makes Time.time - timeIn negative, so the unlock
           // runs only once.
           timeIn = float.MaxValue;
        }
    }

    void DoMapUnlock()
    {
        int orderNew = MapLevelLib.GetUnlockOrderByProtoId(protoId);
        int sceneOrder = MapLevelLib.GetSceneOrder(protoId);

        //1地图解锁
        GameObject mapIcon = GetNode("mapIcons").transform.GetChild(sceneOrder).gameObject;
        mapIcon.SetColor_Image(Color.white);

        //2最新区域解锁
        GameObject pointNew = GetNode("posPoints").transform.GetChild(orderNew * 3).gameObject;
        pointNew.SetColor_Image(Color.white);

        //3猫跳跃
        Vector3 posTo1 = GetNode("cat").transform.parent.InverseTransformPoint(GetNode("posPoints").transform.GetChild(Mathf.Max(orderNew * 3 - 2, 0)).TransformPoint(Vector3.zero));
        Vector3 posTo2 = GetNode("cat").transform.parent.InverseTransformPoint(GetNode("posPoints").transform.GetChild(Mathf.Max(orderNew * 3 - 1, 0)).TransformPoint(Vector3.zero));
        Vector3 posTo3 = GetNode("cat").transform.parent.InverseTransformPoint(pointNew.transform.TransformPoint(Vector3.zero));
        // The sequence lasts 0.5 + 3 x 0.6 + 0.8 = 3.1 seconds before onComplete runs.
        var seq= DOTween.Sequence();
        seq.AppendInterval(0.5f);
        seq.Append(GetNode("cat").transform.DOLocalMove(posTo1, 0.6f));
        seq.Append(GetNode("cat").transform.DOLocalMove(posTo2, 0.6f));
        seq.Append(GetNode("cat").transform.DOLocalMove(posTo3, 0.6f));
         seq.AppendInterval(0.8f);
        
        // Fireworks play only if a runtime entry exists for the proto id; the panel is popped
        // either way.
        seq.onComplete += () =>
        {
            MapLevelRt rt = MapLevelLib.GetRtByProtoId(protoId);
            if (rt!=null)
               rt.Bar.Scene.PlayFireWork();
            GameManager.M_UI.PopPanel();
        }; 
    }

    protected override void OnExit()
    {

    }

}
