/*
 * Loads the "Food" and "UI" sprite atlases from Resources into a dictionary under the keys "food"
 * and "ui", and GetSprite looks up a sprite by atlas key and sprite name. Init must run before
 * GetSprite, and a second Init throws because Dictionary.Add rejects duplicate keys.
 */
using System.Collections.Generic;
using UnityEngine.U2D;
using UnityEngine;

/// <summary>
/// 精灵图集 管理
/// </summary>
public class GameManager_SpriteAtlas : MonoBehaviour
{
    private Dictionary<string, SpriteAtlas> atlases = new Dictionary<string, SpriteAtlas>();

    void Start()
    {

    }
    public void Init()
    {
        var SA_Food = Resources.Load<SpriteAtlas>("Sprite/Atlas/Food");
        var SA_UI = Resources.Load<SpriteAtlas>("Sprite/Atlas/UI");

        atlases.Add("food", SA_Food);
        atlases.Add("ui", SA_UI);
    }

    // 根据名称返回精灵
    public Sprite GetSprite(string atlasKey, string spriteName)
    {
        // An unknown atlas key returns null instead of throwing.
        if (atlases.ContainsKey(atlasKey))
        {
            return atlases[atlasKey].GetSprite(spriteName);
        }
        return null;
    }
}
