/*
 * Drives a Spine-animated staff character. Cached properties find the Visible, UI, model and
 * talk-box children on first use. Start builds a skin, and where possible an effect object, for
 * each facial expression, and Update re-sorts the character's renderers by height every frame.
 * Most public methods replace the animation on track 0, and some run a callback when a one-shot
 * animation completes. SetFacialExpression needs Start to have run first, because the expression
 * dictionaries are created there.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using AnimationState = Spine.AnimationState;

/// <summary>
/// 探针 协助 工作人员角色 类
/// </summary>
public class Probe_Helper_Role : MonoBehaviour
{

    #region Fields
    /// <summary>猫咪动作转向 </summary>
    [SerializeField] ModelToward _toward = ModelToward.Left;
    [SerializeField] ParticleSystem cutEffect;
    [SerializeField] ParticleSystem lvlUpEffect;

    /// <summary> 可见节点 </summary>
    private Transform transVisible;
    private Spine.Unity.SkeletonAnimation skeAnimation;
    /// <summary> 可见发ＵＩ节点 </summary>
    private Transform transVisibleUI;
    private Transform talkBoxTrans;
    private GameObject talkBox;
    /// <summary>
    /// Normal maps to the skeleton's default skin itself; every other expression maps to a copy of
    /// it.
    /// </summary>
    private Dictionary<EFacialExpression, Skin> skinLib;
    /// <summary>
    /// Effect objects under Visible/Effect, keyed by expression. Expressions with no effect name or
    /// no matching node have no entry.
    /// </summary>
    private Dictionary<EFacialExpression, GameObject> facialEffectLib;

    /// <summary> 可见的UI节点 </summary>
    public Transform TransVisibleUI { get { if (transVisibleUI == null) transVisibleUI = transform.Find(NODE_UI); return transVisibleUI; } }
    /// <summary> 可见节点 </summary>
    public Transform TransVisible
    {
        get
        {
            if (transVisible == null) transVisible = transform.Find(NODE_VISIBLE);
            return transVisible;
        }
    }
    /// <summary>
    /// Found on first use and cached. The SkeletonAnimation may sit on Visible/Model or on any
    /// active descendant of it.
    /// </summary>
    public SkeletonAnimation SkeAnimation
    {
        get
        {
            if (skeAnimation == null) skeAnimation = transform.Find(NODE_Model).GetComponentInChildren<SkeletonAnimation>();
            return skeAnimation;
        }
    }
    public Transform TalkBoxTrans
    {
        get
        {
            if (talkBoxTrans == null) { talkBoxTrans = transform.Find(PROBE_POSTOP); }
            return talkBoxTrans;
        }
    }

    /// <summary> 可见节点 </summary>
    private const string NODE_VISIBLE = "Visible"; // Visible
    private const string NODE_Model = "Visible/Model"; // Visible/Model
    private const string NODE_UI = "Visible/UI"; // Visible/UI
    private const string NODE_EFFECT = "Visible/Effect"; // Visible/Effect
    /// <summary>  角色上显示可谈话物品的节点路径  </summary>
    private const string PROBE_POSTOP = "Probe/posTalkBox"; // Probe/posTalkBox


    #endregion
    #region StdMethods
    void Start()
    {
        skinLib = new Dictionary<EFacialExpression, Skin>();
        facialEffectLib = new Dictionary<EFacialExpression, GameObject>();
        var theSkin = SkeAnimation.skeleton.Data.FindSkin("default");
        // Both dictionaries exist before this check. If the skeleton lacks the slot they stay
        // empty, and Update and SetFacialExpression still run, just with no expressions.
        int slotIndex = SkeAnimation.Skeleton.FindSlotIndex("biaoqing");
        if (slotIndex >= 0)
        {
            foreach (var facialStateEnum in Enum.GetValues(typeof(EFacialExpression)))
            {
                //===表情皮肤装载
                var theFacialEnum = (EFacialExpression)facialStateEnum;
                var attachmentKey = TypeConversion.EFacialExpressionToAttachmentName(theFacialEnum);
                var theAttachement = SkeAnimation.skeleton.GetAttachment("biaoqing", attachmentKey);
                if (theFacialEnum == EFacialExpression.normal)
                {
                    skinLib.Add(theFacialEnum, theSkin);
                }
                else
                {
                    // The copy keeps the whole default skin but swaps in the expression's
                    // attachment under key zhengchang in this slot, so changing skin changes only
                    // this slot.
                    var newSkin = new Skin(facialStateEnum.ToString());
                    newSkin.CopySkin(theSkin);
                    newSkin.SetAttachment(slotIndex, "zhengchang", theAttachement);
                    skinLib.Add(theFacialEnum, newSkin);
                }


                //===表情特效装载
                var effectName = TypeConversion.EFacialExpressionToEffectName(theFacialEnum);
                // An expression with no effect name skips only the effect step; its skin was
                // already added above.
                if (string.IsNullOrEmpty(effectName))
                    continue;
                var effectPath = NODE_EFFECT + "/" + effectName;
                
                var effectTrans = this.transform.Find(effectPath);
                if (effectTrans != null)
                {
                    facialEffectLib.Add(theFacialEnum, effectTrans.gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Runs every frame, so any sorting order set elsewhere on these renderers is overwritten on
    /// the next frame.
    /// </summary>
    void Update()
    {
        Vector3 modelPos = this.GetComponent<Transform>().transform.position;
        // Lower positions draw on top: y = 2.35 gives -235 and y = -1.2 gives 120. The int cast
        // drops differences under 0.01 units.
        var order = (int)(-modelPos.y * 100);
        if (SkeAnimation.GetComponent<MeshRenderer>()!=null)  SkeAnimation.GetComponent<MeshRenderer>().sortingOrder = order;

        if (cutEffect != null)  cutEffect.GetComponent<Renderer>().sortingOrder = order;
        if (lvlUpEffect != null)
        {
            lvlUpEffect.GetComponent<Renderer>().sortingOrder = order;
        }
        // Only active sprites are found, so a sprite enabled later gets its order on the next
        // frame.
        var images = this.transform.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer image in images)
        {
            image.sortingOrder = order;
        }


        // Expression effects draw one above the body. Their first renderer is found even while the
        // effect is inactive.
        foreach (var item in facialEffectLib)
        {
            if (item.Value.GetComponentInChildren<Renderer>(true) != null)
            {
                item.Value.GetComponentInChildren<Renderer>(true).sortingOrder = order + 1;
            }
        }
    }
    #endregion

    #region 一般逻辑

    /// <summary> 设置激活标志 </summary>
    public void SetActive(bool isActive)
    {
        TransVisible.gameObject.SetActive(isActive);
    }
    /// <summary>
    /// 正脸朝向
    /// </summary>
    /// <returns></returns>
    public bool IsForward()
    {
        return _toward == ModelToward.Right;
    }
    /// <summary>
    /// 状态转换
    /// </summary>
    public void Turn()
    {
        
        // _toward has to match the skeleton's FlipX. Both branches toggle the flip and swap the
        // flag together.
        if (_toward == ModelToward.Right)
        {
            SkeAnimation.Skeleton.FlipX = !SkeAnimation.skeleton.FlipX;
            this._toward = ModelToward.Left;
        }
        else
        {
            SkeAnimation.Skeleton.FlipX = !SkeAnimation.skeleton.FlipX;
            this._toward = ModelToward.Right;
        }
    }

    /// <summary>
    /// Only exact left or right vectors act, and only when the character faces the other way; up,
    /// down or (-0.5, 0) change nothing.
    /// </summary>
    public void Turn(Vector2 direction)
    {
        
        if (direction == Vector2.left && IsForward())
        {
            Turn();
        }
        else if (direction == Vector2.right && !IsForward())
        {
            Turn();
        }
    }

    public void ShowTalkBox(bool isVisible)
    {
        if (talkBox != null)
            talkBox.SetActive(isVisible);
    }

    /// <summary>
    /// The box starts hidden at the Probe/posTalkBox child. That child must exist, or reading its
    /// position throws.
    /// </summary>
    public void SetTalkBox(GameObject talkBox)
    {
        this.talkBox = talkBox;
        talkBox.SetActive(false);
        //设置
        talkBox.transform.position = TalkBoxTrans.position;
    }

    /// <summary>
    /// Does nothing before SetTalkBox is called. The box needs a WorldUI_Canvas_OrderTip component.
    /// </summary>
    public void SetTalkBoxDetail(DataRt_SnackOrder theOrder,UnityAction onClick)
    {
        if (talkBox != null)
        {
            talkBox.GetComponent<WorldUI_Canvas_OrderTip>().SetOrderIcon(theOrder);
            talkBox.GetComponent<WorldUI_Canvas_OrderTip>().SetButtonClick(onClick);
        }
    }

    /// <summary>
    /// Returns without change if the skeleton has no animation named t_ani_key.
    /// </summary>
    public void Play(int track_index, string t_ani_key, bool t_loop, bool t_reset)
    {
        if (this.SkeAnimation != null)
        {
            Spine.Animation aniData = SkeAnimation.AnimationState.Data.SkeletonData.FindAnimation(t_ani_key);
            if (aniData != null)
            {
                TrackEntry entry;
                // With t_reset false, an animation that is already current keeps running. For
                // example, Play(0, "walk", true, false) during walk does nothing even if t_loop
                // differs, while t_reset true restarts it.
                if (t_reset == false)
                {
                    entry = this.SkeAnimation.AnimationState.GetCurrent(track_index);
                    if (entry != null)
                    {
                        Spine.Animation current_ani = entry.Animation;
                        if (current_ani != null)
                        {
                            string current_ani_name = current_ani.Name;
                            if (current_ani_name != null)
                            {
                                if (current_ani_name.Equals(t_ani_key))
                                {
                                    return;
                                }
                            }
                        }
                    }
                }

                entry = this.SkeAnimation.AnimationState.SetAnimation(track_index, t_ani_key, t_loop);
            }
        }
    }

    public void SitDown()
    {
        SkeAnimation.AnimationState.SetAnimation(0, "sit", true);
    }

    public int GetSortingOrder()
    {
        if (SkeAnimation.GetComponent<MeshRenderer>() != null)
            return SkeAnimation.GetComponent<MeshRenderer>().sortingOrder;
        return 0;
    }

    public Vector3 GetTalkBoxPos()
    {
        if (TalkBoxTrans != null)
            return TalkBoxTrans.position;
        return Vector3.zero;
    }

    public Vector3 GetFoodPos()
    {
        // The panzi bone must exist or this throws. Adding the zero vector leaves the position
        // unchanged.
        Vector3 bonePos = this.SkeAnimation.Skeleton.FindBone("panzi").GetWorldPosition(SkeAnimation.transform);
        Vector3 actualPos=bonePos+new Vector3(0, 0,0);
        return actualPos;
    }

    public void Walk()
    {
        SkeAnimation.AnimationState.SetAnimation(0, "walk", true);
    }

    public void GetHappy()
    {
        if (SkeAnimation.Skeleton.FindBone("bq-gaoxing") != null)
        {
            this.SkeAnimation.Skeleton.SetAttachment("bq-gaoxing", "bq-gaoxing");
        }
    }
    public void WalkEmptyHanded()
    {
        SkeAnimation.AnimationState.SetAnimation(0, "walk01", true);
    }

    public void WalkWithMenu()
    {
        SkeAnimation.AnimationState.SetAnimation(0, "walk02", true);
    }

    /// <summary>
    /// This and WalkWithDish play the same animation and differ only in the panzi slot's alpha: 1
    /// here, 0 there.
    /// </summary>
    public void WalkWithEmptyDish()
    {
        SkeAnimation.AnimationState.SetAnimation(0, "work02", true);
        SkeAnimation.Skeleton.FindSlot("panzi").SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
    }



    /// <summary>
    /// Sets the state's TimeScale to exactly 0 or 1, so unpausing replaces any other value.
    /// SetTimeScale changes the separate SkeletonAnimation.timeScale instead.
    /// </summary>
    public void SetPause(bool isPause)
    {
        if (isPause)
            SkeAnimation.AnimationState.TimeScale = 0;
        else
            SkeAnimation.AnimationState.TimeScale = 1;
    }

    public void WalkWithDish()
    {
        SkeAnimation.AnimationState.SetAnimation(0, "work02", true);
        SkeAnimation.Skeleton.FindSlot("panzi").SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
    }

    public void GotoOrder()
    {
        SkeAnimation.AnimationState.SetAnimation(0, "walk", true);
    }

    public void Stand()
    {
        // Discards listener notifications still queued on the state before the new animation
        // starts.
        SkeAnimation.AnimationState.ClearListenerNotifications();
        SkeAnimation.AnimationState.SetAnimation(0, "idle", true);
    }

    public void ReceiveOrder()
    {
        SkeAnimation.AnimationState.SetAnimation(0, "work01", true);
    }

    /// <summary>
    /// 清台
    /// </summary>
    public void ClearTableFacing(Vector2 faceDirection)
    {
        if (faceDirection == Vector2.up)
        {
            SkeAnimation.AnimationState.SetAnimation(0, "work03-back", true);
        }
        else if (faceDirection == Vector2.down)
        {
            SkeAnimation.AnimationState.SetAnimation(0, "work03-front", true);
        }
    }

    /// <summary>
    /// callBack must not be null. It runs when the single non-looping walk finishes.
    /// </summary>
    public void ServeTheDish(UnityAction callBack)
    {
        SkeAnimation.AnimationState.ClearListenerNotifications();
        //先播放走
        var stage = SkeAnimation.AnimationState.SetAnimation(0, "walk", false);
        stage.Complete += (a) => {
            callBack();
        };
    }

    public void Eat()
    {
        SkeAnimation.AnimationState.SetAnimation(0, "eat", true);
    }

    public void EatOnce(UnityAction callBack)
    {
        // Clearing all tracks first means eat starts with no mix from the previous animation.
        SkeAnimation.AnimationState.ClearTracks();
        
        var tr=SkeAnimation.AnimationState.SetAnimation(0, "eat", false);
        tr.Complete += (a) => {
            callBack();
        };
    }

    public void Show(UnityAction callBack)
    {
        // This is the only callback method here that accepts a null callBack.
        var tr = SkeAnimation.AnimationState.SetAnimation(0, "born", false);
        tr.Complete += (a)=> {
            if (callBack != null)
                callBack();
        };
    }

    public void EndCook()
    {
        SkeAnimation.AnimationState.ClearListenerNotifications(); 
        SkeAnimation.AnimationState.SetAnimation(0, "idle", true);
        // cutEffect is not null-checked here or in StartCook, so it must be assigned in the
        // inspector.
        cutEffect.Stop();
    }

    public void StartCook()
    {
        SkeAnimation.AnimationState.ClearListenerNotifications();
        SkeAnimation.AnimationState.SetAnimation(0, "work", true);
        cutEffect.Play();
        AudioManager.Am.PlaySound("Sound/chaocai");
    }

    public void TakeARest()
    {
        SkeAnimation.AnimationState.SetAnimation(0, "leisure",false);

    }

    /// <summary>
    /// Pairs with TakeARest: returns true only when leisure is current and its one-shot run on
    /// track 0 has completed.
    /// </summary>
    public bool RestDone()
    {
        if (SkeAnimation.AnimationName == "leisure")
        {
            Spine.TrackEntry tr=SkeAnimation.state.GetCurrent(0);
            if(tr!=null)
            return tr.IsComplete;
        }
        return false;
    }

    public void RemoveAnimation()
    {
        SkeAnimation.AnimationState.ClearTracks();
    }

    public void SetTimeScale(float timeScale = 1)
    {
        SkeAnimation.timeScale = timeScale;
    }

    public void onLvlUp()
    {
        lvlUpEffect.Play();
    }

    /// <summary>
    /// The skin stays the same for an expression with no entry. Every other effect is turned off
    /// before the matching one, if any, is turned on.
    /// </summary>
    public void SetFacialExpression(EFacialExpression eFacialExpression)
    {
        if (skinLib.ContainsKey(eFacialExpression))
            SkeAnimation.Skeleton.Skin = skinLib[eFacialExpression];
        foreach (var item in facialEffectLib)
        {
            if (item.Key != eFacialExpression)
                item.Value.SetActive(false);
        }
        if (facialEffectLib.ContainsKey(eFacialExpression))
            facialEffectLib[eFacialExpression].SetActive(true);
    }

    public void FishEdle()
    {
        SkeAnimation.AnimationState.ClearListenerNotifications();
        SkeAnimation.AnimationState.SetAnimation(0, "diaoyu_zhunbei", true);
    }

    /// <summary>
    /// callBack must not be null and runs when the cast completes. The other fishing methods each
    /// set track 0 to one stage, looping except ReeleFishOut and CatchFish.
    /// </summary>
    public void CastTheFly(UnityAction callBack)
    {
        var stage= SkeAnimation.AnimationState.SetAnimation(0, "diaoyu_shuaigan", false);
        stage.Complete +=(a)=> callBack();
    }
    public void WaiteFish()
    {
        SkeAnimation.AnimationState.ClearListenerNotifications();
        SkeAnimation.AnimationState.SetAnimation(0, "diaoyu_dengdai", true);
    }
    public void ReeledFish()
    {
        Debug.Log("钓鱼：收杆");
        SkeAnimation.AnimationState.ClearListenerNotifications();
        SkeAnimation.AnimationState.SetAnimation(0, "diaoyu_shanggou", true);
        
    }
    public void ReeleFishOut()
    {
        SkeAnimation.AnimationState.SetAnimation(0, "diaoyu_diaoqi", false);
    }
    public void CatchFish(UnityAction callBack)
    {
        SkeAnimation.AnimationState.ClearListenerNotifications();
        var stage = SkeAnimation.AnimationState.SetAnimation(0, "diaoyu_jiequ", false);
        stage.Complete += (a) => callBack();
    }
    public void ShowFish()
    {
        SkeAnimation.AnimationState.SetAnimation(0, "diaoyu_zhanshi", true);
    }

    #endregion
}
