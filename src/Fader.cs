/*
 * Makes a sprite appear after a per-object delay by ramping its alpha from 0 to 1 over 0.25
 * seconds; until the delay ends, the sprite keeps the alpha it already had. Separately, the static
 * disable flag hides or shows every Fader's sprite each frame, regardless of the fade.
 */
using System.Collections;
using UnityEngine;

public class Fader : MonoBehaviour
{
    private SpriteRenderer sprite;
    private float fadeTimer = .25f;
    /// <summary>
    /// This is the delay in seconds from Start before the fade begins.
    /// </summary>
    public float wait;
    public static bool disable;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        StartCoroutine(Wait());
    }

    private void Update()
    {
        if(disable == true)
        {
            sprite.enabled = false;
        }
        if (disable == false)
        {
            sprite.enabled = true;
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(wait);
        StartCoroutine(FadeIn());
    }

    IEnumerator FadeIn()
    {
        // The loop exits before alpha reaches 1, so full alpha is set after it.
        for (float elapsedTime = 0; elapsedTime < fadeTimer; elapsedTime += Time.deltaTime)
        {

            // Alpha is the elapsed fraction of fadeTimer; for example, 0.1 s gives 0.4.
            float alpha = elapsedTime.Equals(0f) ? 0f : elapsedTime / fadeTimer;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
            yield return null;
        }
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1f);
        yield break;
        }
    }
