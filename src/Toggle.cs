/*
 * A persisted on/off switch shown by swapping between two sprites. Switch flips the state, saves
 * it under Setting, and applies side effects for audio, which starts or stops sounds, and for
 * frame, which sets the target frame rate. ForceOn and ForceOff change only the state and sprite,
 * without saving or side effects.
 */
using UnityEngine;

public class Toggle : MonoBehaviour
{
    public bool IsOn;

    public DataManager.Settings Setting;

    public UnityEngine.UI.Image target;

    public Sprite On, Off;

    public void Switch()
    {
        IsOn = !IsOn;
        UpdateSprite();
        // UpdateSettings later reads this text back with bool.Parse.
        DataManager.SetValue(Setting, DataManager.ToUpperFirstLetter(IsOn.ToString()));
        switch (Setting)
        {
            case DataManager.Settings.audio:
                if (IsOn)
                {
                    StartCoroutine(AudioManager.PlayAmbientNoices(AudioManager.Instance.background, AudioManager.Instance.AmbientSounds, true));
                    StartCoroutine(AudioManager.PlayWindNoices(AudioManager.Instance.wind, AudioManager.Instance.WindSounds, true));
                }
                else
                    AudioManager.Instance.StopAllSounds();
                break;
            case DataManager.Settings.frame:
                // When on, the frame setting caps the rate at 30 fps; when off it targets 60 fps.
                Application.targetFrameRate = IsOn ? 30 : 60;
                break;
        }
    }

    public void ForceOn()
    {
        IsOn = true;
        target.sprite = On;
    }

    public void ForceOff()
    {
        IsOn = false;
        target.sprite = Off;
    }

    public void UpdateSprite()
    {
        if (IsOn)
        {
            target.sprite = On;
        }else
        {
            target.sprite = Off;
        }
    }
}
