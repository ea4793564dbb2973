/*
 * Drives one clickable fish shadow through its Spine animations. It plays a looping swim at 0.6
 * speed on Start, then a one-shot bite that reports completion. The struggle loop goes with a
 * steady spin in Update until Destroy resets it. Turning mirrors both the skeleton and the click
 * collider, and a mouse click runs whatever callback was last set.
 */
using UnityEngine;
using UnityEngine.Events;
using Spine.Unity;
using Spine;

//数据记录 
public enum ModelToward
{
    Left,
    Right
}

public class Probe_Helper_FishShadow : MonoBehaviour
{
    /// <summary>
    /// The starting value must match how the art faces at spawn, because Turn toggles FlipX from
    /// its current state instead of setting an absolute facing.
    /// </summary>
    [SerializeField]
    private ModelToward _toward = ModelToward.Left;

    [SerializeField]
    private SkeletonAnimation skeAnimation;
    [SerializeField]
    private GameObject struggleEffectTrans;//挣扎粒子位置目标
    public GameObject StruggleEffectTrans { get { return struggleEffectTrans; } }

    //点击之后回调函数
    UnityAction callBack;
    public void SetCallBack(UnityAction callBack)
    {
        this.callBack = callBack;
    }
    //设置鱼游动速度
    public void SetSpeed(float speed)
    {
        // Without a WayFinding component the speed change is ignored.
        if (GetComponent<WayFinding>() != null)
        {
            GetComponent<WayFinding>().SetSpeed(speed);
        }
    }

    private bool isStruggling = false;//记录鱼是否在挣扎
    /// <summary>
    /// Unity calls this only when the press and release both land on this object's collider.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        if (callBack != null)
        {
            callBack();
        }
    }

    void Start()
    {
        Swim();
    }

    private void Update()
    {
        if (isStruggling)
        {
            // The shadow turns 12 degrees clockwise about z every frame while it struggles.
            transform.Rotate(new Vector3(0, 0, -12));
        }
    }
    /// <summary>
    /// 游动
    /// </summary>
    public void Swim()
    {
        // Pending listener notifications are cleared before the swim loop replaces whatever track
        // 0 was playing.
        skeAnimation.AnimationState.ClearListenerNotifications();
        skeAnimation.AnimationState.TimeScale = 0.6f;
        skeAnimation.AnimationState.SetAnimation(0, "youdong", true);
    }
    //挣扎
    public void Struggle()
    {
        skeAnimation.AnimationState.ClearListenerNotifications();
        skeAnimation.AnimationState.SetAnimation(0, "shanggou", true);
        isStruggling = true;
    }
    //咬钩
    public void Bite(UnityAction call)
    {
        // Swim leaves the time scale at 0.6 and Struggle never changes it, so it is raised here
        // for the bite.
        skeAnimation.AnimationState.TimeScale = 1;
        //#速度设为1

        TrackEntry track = skeAnimation.AnimationState.SetAnimation(0, "yaogou", false);
        // The bite does not loop, so Complete fires when it ends and the callback runs then.
        track.Complete += (_track) =>
        {
            if (call != null) call();
        };
    }
    /// <summary>
    /// 转向
    /// </summary>
    /// <param name="direction">方向</param>
    public void Turn(Vector2 direction)
    {
        // Only exact left or right vectors turn the model. For example, left while facing Right
        // flips it, and (0.5, 0) does nothing.
        if (direction == Vector2.left && IsForward()) Turn();
        else if (direction == Vector2.right && !IsForward()) Turn();
    }
    public void Turn()
    {
        //#数据维护

        if (_toward == ModelToward.Right)
        {
            skeAnimation.Skeleton.FlipX = !skeAnimation.Skeleton.FlipX;
            _toward = ModelToward.Left;
        }
        else
        {
            //#播放动画
            skeAnimation.Skeleton.FlipX = !skeAnimation.Skeleton.FlipX;
            _toward = ModelToward.Right;
        }
        // The collider offset is mirrored with the art, for example an x of 0.3 becomes -0.3. This
        // needs a BoxCollider2D on the object.
        Vector2 offset = GetComponent<BoxCollider2D>().offset;
        offset.x *= -1;
        GetComponent<BoxCollider2D>().offset = offset;
    }

    public bool IsForward()
    {
        return _toward == ModelToward.Right;
    }
    /// <summary>
    /// 被销毁 被钩中
    /// </summary>
    public void Destroy(bool really = false)
    {
        // Clears the spin and straightens the rotation but leaves the GameObject alive.
        isStruggling = false;
        transform.rotation = Quaternion.identity;
    }
}
