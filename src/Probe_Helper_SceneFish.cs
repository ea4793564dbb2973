/*
 * Scene holder for a fishing area: it exposes inspector-assigned objects (cat, float, crab, front
 * and back transforms), derives horizontal bounds from the BoxCollider2D on the back transform,
 * moves the bridge renderer onto the ForGround sorting layer in Awake, and toggles, plays and
 * attaches the two water effects.
 */
using UnityEngine;

public class Probe_Helper_SceneFish : MonoBehaviour
{
    [SerializeField] Transform cameraPos;
    [SerializeField] GameObject fishingCat;
    [SerializeField] GameObject fishingFloat;
    [SerializeField] GameObject crabHelper;
    [SerializeField] private Transform frontTrans;
    [SerializeField] private Transform backTrans;
    [SerializeField] GameObject waterEffect;
    [SerializeField] GameObject outWaterEffect;
    [SerializeField] GameObject bridge;
    public GameObject FishingCat { get { return fishingCat; } }
    public GameObject FishingFloat { get { return fishingFloat; } }
    public GameObject Crab { get { return crabHelper; } }
    public Vector3 CameraPos { get { return cameraPos.position; } }
    public Transform FrontTrans { get { return frontTrans; } }
    public Transform BackTrans { get { return backTrans; } }

    public Rect FishShadowRect
    {
        get {

            // Built from the collider's offset and size only, in the transform's local units
            // without its position or scale; e.g. offset (1,0) and size (4,2) give x from -1 to 3
            // and y from -1 to 1.
            BoxCollider2D back = backTrans.GetComponent<BoxCollider2D>();
            float x_min = back.offset.x - back.size.x / 2;
            float x_max = back.offset.x + back.size.x / 2;
            float y_min = back.offset.y - back.size.y / 2;
            float y_max = back.offset.y + back.size.y / 2;
            return Rect.MinMaxRect(x_min,y_min,x_max, y_max);
        }

        }

    public float LeftX { get {
            BoxCollider2D back = backTrans.GetComponent<BoxCollider2D>();
            // Unlike FishShadowRect, this adds the transform's world x, though scale is still not
            // applied.
            return backTrans.position.x + back.offset.x - back.size.x / 2;
        } }

    public float RightX { get {
            BoxCollider2D back = backTrans.GetComponent<BoxCollider2D>();
            return backTrans.position.x + back.offset.x + back.size.x / 2;
        } }

    public Transform Front { get { return frontTrans; } }
    public Transform Back { get { return backTrans; } }
    void Awake()
    {
        // 将桥的层级改为前景层
        bridge.GetComponent<MeshRenderer>().sortingLayerName = "ForGround";
        // 桥层级设置在崖壁之前（该值理论会导致捕鱼猫遮挡桥，但地图的前置崖壁挡住了桥，所以不会导致错误）
        bridge.GetComponent<MeshRenderer>().sortingOrder = 110;
    }

    /// <summary>
    /// 是否显示水衍生物
    /// </summary>
    /// <param name="isVisible"></param>
    public void ShowWaterEffect(bool isVisible)
    {
        waterEffect.SetActive(isVisible);
    }

    /// <summary>
    /// 喷水
    /// </summary>
    public void PlayOutWaterEffect()
    {
        // Needs a ParticleSystem on outWaterEffect.
        outWaterEffect.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// 绑定水特效
    /// </summary>
    /// <param name="objToFollow"></param>
    public void BindWaterEffect(GameObject objToFollow)
    {
        // Both effects need a FrontEffectFollowBack component; each receives the same object
        // through a different method.
        waterEffect.GetComponent<FrontEffectFollowBack>().SetFollowObjectB(objToFollow);
        outWaterEffect.GetComponent<FrontEffectFollowBack>().SetPosToObjB(objToFollow);
    }
}
