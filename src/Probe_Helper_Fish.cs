using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;


/// <summary>
/// Drives a helper's Spine skeleton. Show loops "zhanshi", Boom plays "baozha" once and then fires
/// the explosion particles, and RotateTo tweens the rotation with DOTween while "walk" loops,
/// switching to "idle" when the tween ends. BindBone makes the object follow the "target" bone of
/// another role's skeleton, or stops following when given null. OnRecycle and OnReuse work as a
/// pooling pair: recycling unbinds the object, resets it to the show loop and hides the skeleton,
/// and reuse shows the skeleton again.
/// </summary>
public class Probe_Helper_Fish : MonoBehaviour
{
    [SerializeField]
    private SkeletonAnimation skeAnimation;
    [SerializeField]
    private ParticleSystem effBoom;//爆炸火焰

    //模型名称
    private string helperName;
    public string HelperName
    {
        get { return helperName; }
        set { helperName = value; }
    }

    // 复用
    public void OnReuse()
    {
        skeAnimation.gameObject.SetActive(true);
    }

    // 绑定描点骨骼
    private BoneFollower boneFollower;
    public void BindBone(Probe_Helper_Role aimObj)
    {
        // The BoneFollower is added on the first call and reused after that, even when the first
        // call passes null.
        if(boneFollower == null)
            boneFollower = gameObject.AddComponent<BoneFollower>();
        if (aimObj == null)
        {
            boneFollower.enabled = false;
            return;
        } 
        else
        {

            boneFollower.enabled = true;
        }
        boneFollower.SkeletonRenderer = aimObj.SkeAnimation;
        //目前只使用一种骨骼
        boneFollower.boneName = "target";
    }
    //展示
    public void Show()
    {
        skeAnimation.AnimationState.SetAnimation(0, "zhanshi", true);
    }
    // 领赏
    public void Boom()
    {
        TrackEntry track = skeAnimation.AnimationState.SetAnimation(0, "baozha", false);
        // Each Boom call adds its own Complete handler to the new track entry, so the particles
        // play once per explosion.
        track.Complete += (entry) =>
        {
            if (effBoom != null)
                effBoom.Play();
        };
    }
    // 回收
    public void OnRecycle()
    {
        BindBone(null);
        // Resetting to the show loop before hiding the skeleton means a reused helper starts from
        // that animation.
        Show();
        skeAnimation.gameObject.SetActive(false);
    }
    // 旋转靠向目标朝向  改变动画状态
    public void RotateTo(Vector3 aimRotate,float time)
    {
        skeAnimation.AnimationState.SetAnimation(0, "walk", true);
        Tweener tweener = transform.DORotate(aimRotate, time);
        tweener.onComplete += () =>
        {
            skeAnimation.AnimationState.SetAnimation(0, "idle", true);
        };
    }
}
