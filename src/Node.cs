/*
 * Finds descendant GameObjects by name with a breadth-first search and caches each hit by name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI节点基类: 按名字查找子孙节点
/// </summary>
public class Node : MonoBehaviour
{
    private Dictionary<string, GameObject> nodeCache = new Dictionary<string, GameObject>();

    /// <summary>
    /// 子孙节点中名字为name的GameObject(含未激活的), 没有则为null
    /// </summary>
    public GameObject GetNode(string name)
    {
        GameObject node;
        // A cached entry is reused only while it is still alive and still has that name; otherwise
        // the tree is searched again.
        if (nodeCache.TryGetValue(name, out node) && node != null && node.name == name)
            return node;

        node = FindNode(transform, name);
        // Misses are not cached, so each lookup of an absent name searches the whole tree again.
        if (node != null)
            nodeCache[name] = node;
        return node;
    }

    // 广度优先: 同名时取层级最浅的
    static GameObject FindNode(Transform root, string name)
    {
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            Transform cur = queue.Dequeue();
            for (int i = 0; i < cur.childCount; i++)
            {
                Transform child = cur.GetChild(i);
                if (child.name == name)
                    return child.gameObject;
                queue.Enqueue(child);
            }
        }
        return null;
    }
}
