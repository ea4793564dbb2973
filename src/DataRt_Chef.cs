/*
 * Holds one chef's runtime state: a generated ID, its role object, whether it is idle or cooking,
 * and the time it entered that state. OnCookBegin, OnCookDone and TakeARest each reset
 * TimeIntoCurState to Time.time and forward to the role's matching animation. The time spent in
 * the current state is therefore measured from that stamp.
 */
using UnityEngine;

/// <summary>
/// 运行时数据：厨师
/// </summary>
public class DataRt_Chef
{
    public enum ChefState
    {
        edle,    //空闲（可休息）
        cooking, //烹饪中
    }

    private long id;

    public long ID { get { return id; } }
    public Probe_Helper_Role Role { get; set; }
    public ChefState State { get; private set; }
    /// <summary> 进入当前状态（或开始休息）的时间 </summary>
    public float TimeIntoCurState { get; private set; }

    public DataRt_Chef()
    {
        id = Util_Normal.makeID();
        State = ChefState.edle;
        TimeIntoCurState = Time.time;
    }

    public void SetPos(Vector3 pos)
    {
        Role.transform.position = pos;
    }

    public void OnCookBegin()
    {
        State = ChefState.cooking;
        TimeIntoCurState = Time.time;
        Role.StartCook();
    }

    public void OnCookDone()
    {
        State = ChefState.edle;
        TimeIntoCurState = Time.time;
        Role.EndCook();
    }

    /// <summary>
    /// 空闲太久，做个休闲动作（仍为空闲）
    /// </summary>
    public void TakeARest()
    {
        // State stays edle, and only the timestamp restarts, so idle time counts again from now.
        TimeIntoCurState = Time.time;
        Role.TakeARest();
    }

    public void Destroy()
    {
        // Only the role's game object is destroyed. The record itself must still be removed from
        // the waiter library by whoever holds it.
        if (Role != null) Object.Destroy(Role.gameObject);
    }
}
