/*
 * Moves its GameObject along a list of 2D points at a set speed, keeping z, and turns any attached
 * role, waiter group or fish shadow to face the next point. StartWayFinding snaps to the first
 * point and stores the callback. The caller must then call UpdatePos repeatedly, check
 * ReachAimPoint, and call CallBackAfter once the end is reached. Start and Update are empty, so
 * nothing moves unless UpdatePos is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class WayFinding : MonoBehaviour
{
    /// <summary>
    /// Distance per second; each UpdatePos step multiplies it by Time.fixedDeltaTime.
    /// </summary>
    [SerializeField] private float _speed = 1;
    [SerializeField] private List<Vector2> _path;
    /// <summary>
    /// Index of the last point reached; the current segment runs toward curPointIndex + 1.
    /// </summary>
    [SerializeField] private int curPointIndex = 0;


    private UnityAction callback = null;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetSpeed(float speed)
    {
        _speed = speed;
    }
    public void StartWayFinding(List<Vector2> _path, UnityAction callback = null)
    {
        // An empty path runs the callback at once and leaves the previous path and index in place.
        if (_path.Count == 0)
        {
            if (callback != null) callback();
            return;
        }
        // The parameter shadows the field; the caller's list is stored by reference.
        this._path = _path;
        curPointIndex = 0;

        //启程
        var z = this.gameObject.transform.position.z;
        this.gameObject.transform.position = new Vector3(_path[0].x, _path[0].y, z);
        this.callback = callback;
        Turn();
    }


    /// <summary>
    /// 前进。
    /// 朝下一个路径点移动。
    /// 移动方向前进一步后，未超过目标点，正常更新位置；
    /// 移动方向前进一步后，超过目标点，走到目标点后刷新路径点序号。
    /// </summary>
    public void UpdatePos()
    {
        if (curPointIndex < _path.Count - 1)
        {
            var curPoint = _path[curPointIndex];
            var aimPoint = _path[curPointIndex + 1];
            // Zero-length segments are skipped without moving on that call.
            if (curPoint == aimPoint)
            {
                curPointIndex++;
                Turn();
            }
            else
            {
                // The direction comes from the two path points, not from the current position.
                // Example: speed 2 and fixedDeltaTime 0.02 give a 0.04 step.
                Vector2 oneStepNext = (aimPoint - curPoint).normalized * _speed * Time.fixedDeltaTime;
                Vector2 curPos = new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y);
                Vector2 dir = aimPoint - curPos;
                // Overshoot check: with 0.03 left and a 0.04 step, the object snaps onto the point
                // and moves to the next segment.
                if (oneStepNext.sqrMagnitude > dir.sqrMagnitude)
                {
                    var z = this.gameObject.transform.position.z;
                    this.gameObject.transform.position = new Vector3(aimPoint.x, aimPoint.y, z);
                    curPointIndex++;
                    Turn();
                }
                else
                {
                    this.gameObject.transform.position = this.gameObject.transform.position + new Vector3(oneStepNext.x, oneStepNext.y,0);
                }
            }
        }
    }


    /// <summary>
    /// 鉴定是否已到达终点
    /// </summary>
    /// <returns></returns>
    public bool ReachAimPoint()
    {
        // A one-point path reports arrival right after StartWayFinding.
        return curPointIndex == _path.Count - 1;
    }


    /// <summary>
    /// 到达终点后执行的回调函数
    /// </summary>
    public void CallBackAfter()
    {
        if (callback != null)
        {
            callback();
        }
    }
    /// <summary>
    /// 朝路径点的方向旋转图片
    /// </summary>
    private void Turn()
    {
        // Each of the three components is checked separately, so any combination on the object is
        // turned. Equal x leaves the facing unchanged.
        var role = GetComponent<Probe_Helper_Role>();
        if (role != null)
            if (curPointIndex < _path.Count - 1)
            {
                Vector2 curPos = new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y);
                Vector2 aimPoint = _path[curPointIndex + 1];
                if (curPos.x > aimPoint.x)
                    role.Turn(Vector2.left);
                else if (curPos.x < aimPoint.x)
                    role.Turn(Vector2.right);
            }

        var waiterGroup = GetComponent<Probe_Helper_WaiterGroup>();
        if (waiterGroup != null)
        {
            if (curPointIndex < _path.Count - 1)
            {
                Vector2 curPos = new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y);
                Vector2 aimPoint = _path[curPointIndex + 1];

                if (curPos.x > aimPoint.x)
                    waiterGroup.Turn(Vector2.left);
                else if (curPos.x < aimPoint.x)
                    waiterGroup.Turn(Vector2.right);
            }
        }

        var fishShadow = GetComponent<Probe_Helper_FishShadow>();
        if (fishShadow != null)
        {
            if (curPointIndex < _path.Count - 1)
            {
                Vector2 curPos = new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y);
                Vector2 aimPoint = _path[curPointIndex + 1];

                if (curPos.x > aimPoint.x)
                    fishShadow.Turn(Vector2.left);
                else if (curPos.x < aimPoint.x)
                    fishShadow.Turn(Vector2.right);
            }
        }
    }
}
