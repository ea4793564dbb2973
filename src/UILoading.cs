/*
 * Shows a 0–1 progress value on a slider and as a whole-number percentage.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// loading界面控制
/// </summary>
public class UILoading : MonoBehaviour
{
    [SerializeField] private Slider slider;
    [SerializeField] private Text progressText;

    private void Awake()
    {
    }

    public void SetProgress(float value)
    {
        slider.value = value;
        // The cast truncates, so 0.999 shows 99%.
        int progress = (int)(value * 100);
        progressText.text = $"{progress}%";
    }
}
