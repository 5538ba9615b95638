/*
 * Drives one hero entry of a character selection screen, chosen by the GameObject's name. On Start
 * it reads that hero's unlock key from PlayerPrefs and shows either the unlocked model, or the
 * locked model with its unlock text. The Gunslinger has no check, so its objects keep their scene
 * state. Each frame it watches the shared SelectorUI.Selected flag. When the saved
 * SelectedCharacter index matches this hero, it plays the button sound, spins the model once and
 * clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MalbersAnimations.Selector;
using UnityEngine.UI;
#pragma warning disable CS0618

public class CharacterSwitcher : MonoBehaviour
{
    /// <summary>
    /// This model is shown while the hero is locked, together with UnlockText; UnlockedHero is
    /// shown instead once unlocked.
    /// </summary>
    public GameObject LockedHero;
    public GameObject UnlockedHero;
    public GameObject UnlockText;
    public GameObject SelectButton;
    public GameObject SelectedButton;

    private void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a hero that was never unlocked falls
        // into the locked branch.
        if (gameObject.name == "The Golden Gunslinger" && PlayerPrefs.GetInt("Character2Unlocked") == 1)
        {
            LockedHero.SetActive(false);
            UnlockedHero.SetActive(true);
            UnlockText.SetActive(false);
        }
        if (gameObject.name == "The Golden Gunslinger" && PlayerPrefs.GetInt("Character2Unlocked") != 1)
        {
            LockedHero.SetActive(true);
            UnlockedHero.SetActive(false);
            UnlockText.SetActive(true);
        }
        if (gameObject.name == "The Detective" && PlayerPrefs.GetInt("Character3Unlocked") == 1)
        {
            LockedHero.SetActive(false);
            UnlockedHero.SetActive(true);
            UnlockText.SetActive(false);
        }
        if (gameObject.name == "The Detective" && PlayerPrefs.GetInt("Character3Unlocked") != 1)
        {
            LockedHero.SetActive(true);
            UnlockedHero.SetActive(false);
            UnlockText.SetActive(true);
        }
        if (gameObject.name == "The Hustler" && PlayerPrefs.GetInt("Character4Unlocked") == 1)
        {
            LockedHero.SetActive(false);
            UnlockedHero.SetActive(true);
            UnlockText.SetActive(false);
        }
        if (gameObject.name == "The Hustler" && PlayerPrefs.GetInt("Character4Unlocked") != 1)
        {
            LockedHero.SetActive(true);
            UnlockedHero.SetActive(false);
            UnlockText.SetActive(true);
        }
        if (gameObject.name == "The Mobster" && PlayerPrefs.GetInt("Character5Unlocked") == 1)
        {
            LockedHero.SetActive(false);
            UnlockedHero.SetActive(true);
            UnlockText.SetActive(false);
        }
        if (gameObject.name == "The Mobster" && PlayerPrefs.GetInt("Character5Unlocked") != 1)
        {
            LockedHero.SetActive(true);
            UnlockedHero.SetActive(false);
            UnlockText.SetActive(true);
        }
        if (gameObject.name == "The Explorer" && PlayerPrefs.GetInt("Character6Unlocked") == 1)
        {
            LockedHero.SetActive(false);
            UnlockedHero.SetActive(true);
            UnlockText.SetActive(false);
        }
        if (gameObject.name == "The Explorer" && PlayerPrefs.GetInt("Character6Unlocked") != 1)
        {
            LockedHero.SetActive(true);
            UnlockedHero.SetActive(false);
            UnlockText.SetActive(true);
        }
    }

    void Update()
    {
        // Indexes run from 1 for The Gunslinger to 6 for The Explorer. Clearing Selected consumes
        // the request, so only the matching entry reacts, and only once each time the flag is set.
        if (gameObject.name == "The Gunslinger" && SelectorUI.Selected == true && PlayerPrefs.GetInt("SelectedCharacter") == 1)
        {
            StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.Button));
            StartCoroutine(Rotate(1f));
            SelectorUI.Selected = false;
        }
        if (gameObject.name == "The Golden Gunslinger" && SelectorUI.Selected == true && PlayerPrefs.GetInt("SelectedCharacter") == 2)
        {
            StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.Button));
            StartCoroutine(Rotate(1f));
            SelectorUI.Selected = false;
        }
        if (gameObject.name == "The Detective" && SelectorUI.Selected == true && PlayerPrefs.GetInt("SelectedCharacter") == 3)
        {
            StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.Button));
            StartCoroutine(Rotate(1f));
            SelectorUI.Selected = false;
        }
        if (gameObject.name == "The Hustler" && SelectorUI.Selected == true && PlayerPrefs.GetInt("SelectedCharacter") == 4)
        {
            StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.Button));
            StartCoroutine(Rotate(1f));
            SelectorUI.Selected = false;
        }
        if (gameObject.name == "The Mobster" && SelectorUI.Selected == true && PlayerPrefs.GetInt("SelectedCharacter") == 5)
        {
            StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.Button));
            StartCoroutine(Rotate(1f));
            SelectorUI.Selected = false;
        }
        if (gameObject.name == "The Explorer" && SelectorUI.Selected == true && PlayerPrefs.GetInt("SelectedCharacter") == 6)
        {
            StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.Button));
            StartCoroutine(Rotate(1f));
            SelectorUI.Selected = false;
        }
    }

    /// <summary>
    /// Swaps the select button for the selected one, then turns the model a full 360 degrees about
    /// y over duration seconds. The buttons are not swapped back here.
    /// </summary>
    IEnumerator Rotate(float duration)
    {
        SelectButton.SetActive(false);
        SelectedButton.SetActive(true);

        float startRotation = transform.eulerAngles.y;
        float endRotation = startRotation + 360.0f;
        float t = 0.0f;

        while (t < duration)
        {
            t += Time.deltaTime;
            // Lerp clamps t/duration to 1, so the last frame lands on endRotation. For example,
            // starting at 90 with duration 1, y is 270 at 0.5 s, and at the end 450 % 360 gives
            // 90, the starting heading.
            float yRotation = Mathf.Lerp(startRotation, endRotation, t / duration) % 360.0f;
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, yRotation, transform.eulerAngles.z);
            yield return null;
        }
    }
}
