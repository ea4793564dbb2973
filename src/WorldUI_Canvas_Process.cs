/*
 * Sets the serialized Slider's value to show progress on a world-space bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldUI_Canvas_Process : MonoBehaviour
{
    [SerializeField] private Slider slider;

    public void SetSlider(float value)
    {
        slider.value = value;
    }

}
