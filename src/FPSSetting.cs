/*
 * Keeps a slider in step with the saved frame-rate setting, and writes it back and applies it when
 * the panel is disabled or the app loses focus.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSSetting : MonoBehaviour
{
    public Slider Input;
    /// <summary>
    /// The first OnDisable only clears this flag, so the value is saved from the second disable
    /// onward.
    /// </summary>
    bool initializing = true;

    void OnEnable()
    {
        Input.value = DataManager.GetInt(DataManager.Settings.fps);
    }

    void OnDisable()
    {
        if (!initializing)
        {
            DataManager.SetValue(DataManager.Settings.fps, (int)Input.value);
            // Each saved step adds 30 frames per second: 0 gives 30, 1 gives 60 and 2 gives 90.
            Application.targetFrameRate = 30 * (DataManager.GetInt(DataManager.Settings.fps) + 1);
        }
        else
        {
            initializing = false;
        }
    }

    public void Toggle()
    {
    }

    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            DataManager.SetValue(DataManager.Settings.fps, (int)Input.value);
            Application.targetFrameRate = 30 * (DataManager.GetInt(DataManager.Settings.fps) + 1);
        }
    }
}
