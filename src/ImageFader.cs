/*
 * Fades this Image's alpha from 0 to 1 over 0.25 seconds, after wait seconds. Every frame it shows
 * or hides the image according to the static disable flag, which other code sets.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ImageFader : MonoBehaviour
{

    Image sprite;
    public float wait;
    float fadeTimer = .25f;
    public static bool disable;
    // Use this for initialization
    void Start()
    {
        sprite = GetComponent<Image>();
        StartCoroutine(Wait());
    }

    // Update is called once per frame
    void Update()
    {
        // disable is shared by all ImageFaders and is re-applied each frame, so hiding holds only
        // while the flag stays true.
        if (disable)
        {
            sprite.enabled = false;
        }
        if (!disable)
        {
            sprite.enabled = true;
        }
    }

    IEnumerator Wait()
    {

        yield return new WaitForSeconds(wait);
        StartCoroutine(FadeIn());
        yield return null;
    }
    IEnumerator FadeIn()
    {
        for (float f = 0; f < fadeTimer; f += Time.deltaTime)
        {
            // Alpha rises linearly. For example, at f = 0.1, alpha = 0.1 / 0.25 = 0.4.
            float alpha = f.Equals(0) ? 0 : f / fadeTimer;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
            yield return null;
        }
        // The loop ends before f reaches fadeTimer, so full opacity is set explicitly here.
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);
    }
}
