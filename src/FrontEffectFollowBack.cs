/*
 * Moves this effect onto another object's position, either once or every frame until it is given
 * another target.
 */
using UnityEngine;

/// <summary>
/// 前景特效跟随背后的物体B
/// </summary>
public class FrontEffectFollowBack : MonoBehaviour
{
    private GameObject objB;

    /// <summary>
    /// 移动到物体B的位置（一次）
    /// </summary>
    public void SetPosToObjB(GameObject obj)
    {
        // Clearing objB stops Update from following any earlier target.
        objB = null;
        if (obj != null) transform.position = obj.transform.position;
    }

    /// <summary>
    /// 持续跟随物体B
    /// </summary>
    public void SetFollowObjectB(GameObject obj)
    {
        objB = obj;
        if (obj != null) transform.position = obj.transform.position;
    }

    void Update()
    {
        if (objB != null) transform.position = objB.transform.position;
    }
}
