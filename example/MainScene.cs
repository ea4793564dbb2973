/*
 * Builds the main scene's objects in code and returns its GameManager, wiring references the way
 * the editor's serialized fields would. It creates a camera, a canvas holding a loading bar (a
 * slider and a text under a UILoading object), an SDK object, and an audio object with three child
 * AudioSources. GameManager is added last, so every object it is handed already exists. Private
 * fields are written by reflection through SetField, which matches a field by its exact name.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main scene as Unity loads it: its objects, and the serialized fields the editor set on them.
/// </summary>
public static class MainScene
{
    public static GameManager Build()
    {
        GameObject camera = new GameObject("Main Camera");
        Camera cameraMain = camera.AddComponent<Camera>();

        GameObject canvas = new GameObject("Canvas");
        Canvas uiCanvas = canvas.AddComponent<Canvas>();
        GameObject loading = new GameObject("UILoading");
        loading.transform.SetParent(canvas.transform, false);
        GameObject slider = new GameObject("Slider");
        slider.transform.SetParent(loading.transform, false);
        GameObject text = new GameObject("Text");
        text.transform.SetParent(loading.transform, false);
        UILoading uiLoading = loading.AddComponent<UILoading>();
        // The strings must equal UILoading's declared field names. A name that matches no field
        // makes GetField return null, so SetValue then throws at runtime.
        SetField(uiLoading, "slider", slider.AddComponent<Slider>());
        SetField(uiLoading, "progressText", text.AddComponent<Text>());

        GameObject sdk = new GameObject("SDK");
        sdk.AddComponent<GameManager_SDK>();

        GameObject audio = new GameObject("AudioManager");
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        audioManager.BGMPlayer = NewAudioSource(audio, "BGM");
        audioManager.BGMPlayer.clip = Resources.Load<AudioClip>("Sound/BGMcity"); // the bar's music, the clip the scene's BGM source holds
        audioManager.AssistantBGMPlayer = NewAudioSource(audio, "AssistantBGM");
        audioManager.SoundPlayer = NewAudioSource(audio, "Sound");

        // The editor's serialized fields are set before the scene's first frame, as Unity does.
        GameObject main = new GameObject("GameManager");
        GameManager gameManager = main.AddComponent<GameManager>();
        gameManager.cameraMain = cameraMain;
        gameManager.uiCanvas = uiCanvas;
        SetField(gameManager, "transSDK", sdk.transform);
        // The interval is the sum of the two ConstAmounts scene-size constants.
        SetField(gameManager, "sceneInterval", ConstAmounts.SceneSizeTopToCenter + ConstAmounts.SceneSizeBottomToCenter);
        return gameManager;
    }

    /// <summary>
    /// Creates a named child under parent and returns its new AudioSource. Passing false to
    /// SetParent keeps the child's local transform.
    /// </summary>
    private static AudioSource NewAudioSource(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<AudioSource>();
    }

    public static void SetField(object target, string name, object value)
    {
        // The lookup uses the runtime type of target. GetField with these flags does not return
        // private fields declared on a base class.
        FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        field.SetValue(target, value);
    }
}
