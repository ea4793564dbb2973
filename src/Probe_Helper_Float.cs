/*
 * Switches a float's Spine animation and effects between waiting on the water and hooked;
 * HitWaterFace shows the waiting effect that OnFishSwollow hides.
 */
using Spine.Unity;
using UnityEngine;

public class Probe_Helper_Float : MonoBehaviour
{
    [SerializeField] SkeletonAnimation skeAnimation;
    [SerializeField] ParticleSystem hitWaiterEffect;
    [SerializeField] ParticleSystem waiteEffect;

    public void HitWaterFace()
    {
        this.hitWaiterEffect.Play();
        waiteEffect.gameObject.SetActive(true);
        this.skeAnimation.AnimationState.SetAnimation(0, "yupiao_shuaigan", false);
        // The looping wait clip is queued on track 0 to start 1.07 seconds after the one-shot clip
        // above.
        this.skeAnimation.AnimationState.AddAnimation(0, "yupiao_dengdai", true, 1.07f);
    }

    public void OnFishSwollow()
    {
        this.waiteEffect.gameObject.SetActive(false);
        this.skeAnimation.ClearState();
        this.skeAnimation.AnimationState.SetAnimation(0, "yupiao_shanggou", true);
    }

    public void SetPosToObj(GameObject obj)
    {
        if (GetComponent<FrontEffectFollowBack>() != null)
        {
            GetComponent<FrontEffectFollowBack>().SetPosToObjB(obj);
        }
    }
}
