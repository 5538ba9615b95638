/*
 * Plays the game's audio through one component that survives scene loads: Awake keeps the first
 * instance, destroys later copies and hooks a click sound onto every Button found. Start and each
 * level load launch coroutines that play the ambient and wind clip lists in a shuffled order,
 * while PlaySound plays single clips on a given source. Each playback path first reads the saved
 * audio setting and plays nothing when it is empty or false. Sources that start playing are
 * recorded in ActiveAudioSources so that StopAllSounds can halt them and reset the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    [Header("Hero")]
    public AudioClip HeroMove;
    public AudioClip HeroNormalAttack;
    public AudioClip HeroDeath;
    public AudioClip RangeAttack;
    public AudioClip Heal;
    public AudioClip ItemPickUp;

    [Header("Enemy")]
    public AudioClip RedAttack;
    public AudioClip BlueAttack;
    public AudioClip YellowAttack;
    public AudioClip OrangeAttack;
    public AudioClip BreakShield;
    public AudioClip EnemyReturn;
    public AudioClip EnemyMove;

    [Header("Unit")]
    public AudioClip Rotate;
    public AudioClip Land;
    public AudioClip BigLand;

    [Header("Game")]
    public List<AudioClip> AmbientSounds;
    public List<AudioClip> WindSounds;
    public AudioClip Upgrade;
    public AudioClip FadeIn;
    public AudioClip FadeOut;
    public AudioClip Button;
    public AudioClip MenuAnimation;
    public AudioClip Explosion;

    public AudioSource background;
    public AudioSource general;
    public AudioSource wind;

    public static AudioManager Instance;
    public Coroutine AmbientNoices;
    public Coroutine WindNoices;

    /// <summary>
    /// Created in Start and replaced with a new list by StopAllSounds. A source can be listed more
    /// than once when sounds on it overlap, and Remove drops only one entry at a time.
    /// </summary>
    public static List<AudioSource> ActiveAudioSources;

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
        }
        else if (Instance != null)
        {
            Destroy(this.gameObject);
        }

        var buttons = FindObjectsOfType<Button>();
        foreach (var button in buttons)
        {
            // Removing before adding keeps a button from gaining a second listener when this runs
            // again for the same button.
            button.onClick.RemoveListener(PlayButtonSound);
            button.onClick.AddListener(PlayButtonSound);
        }
    }
    
    void Start()
    {
        ActiveAudioSources = new List<AudioSource>();
        if (background != null)
        {
            AmbientNoices = StartCoroutine(PlayAmbientNoices(background, AmbientSounds, true));
        }
        if (wind != null)
        {
            WindNoices = StartCoroutine(PlayWindNoices(wind, WindSounds, true));
        }
    }
    /// <summary>
    /// Unity calls this after a scene loads. The ambient coroutines are started again, and a new
    /// one ends at once if its source is still playing from an earlier one.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        var buttons = FindObjectsOfType<Button>();
        if (background != null)
        {
            AmbientNoices = StartCoroutine(PlayAmbientNoices(background, AmbientSounds, true));
        }
        if (wind != null)
        {
            WindNoices = StartCoroutine(PlayWindNoices(wind, WindSounds, true));
        }
        foreach (var button in buttons)
        {
            button.onClick.RemoveListener(PlayButtonSound);
            button.onClick.AddListener(PlayButtonSound);
        }

        // The coroutines started above are stopped here again when the saved audio setting is
        // false or not saved yet.
        if (string.IsNullOrEmpty(DataManager.GetString(DataManager.Settings.audio)) || !bool.Parse(DataManager.GetString(DataManager.Settings.audio)))
        {
            StopAllSounds();
        }
    }
    void PlayButtonSound()
    {
        StartCoroutine(PlaySound(general, Button));
    }

    /// <summary>
    /// Static so other components can start it with their own StartCoroutine. The setting is read
    /// once, before the delay. With startIn 0.5 and a 2 s clip, the source stays listed from 0.5 s
    /// to 2.5 s.
    /// </summary>
    public static IEnumerator PlaySound(AudioSource target, AudioClip sound, float startIn = 0)
    {
        if (!string.IsNullOrEmpty(DataManager.GetString(DataManager.Settings.audio)) && bool.Parse(DataManager.GetString(DataManager.Settings.audio)))
        {
            yield return new WaitForSeconds(startIn);
            ActiveAudioSources.Add(target);
            // Assigning the clip replaces whatever the source was playing, so a second call on the
            // same source cuts off the first clip.
            target.clip = sound;
            target.Play();
            yield return new WaitForSeconds(sound.length);
            ActiveAudioSources.Remove(target);
        }
    }
    public static IEnumerator PlayAmbientNoices(AudioSource target, List<AudioClip> sounds, bool loop)
    {
        if (!target.isPlaying)
        {
            if (!string.IsNullOrEmpty(DataManager.GetString(DataManager.Settings.audio)) && bool.Parse(DataManager.GetString(DataManager.Settings.audio)))
            {
                ActiveAudioSources.Add(target);
                // Builds a random permutation by drawing again until an unused index comes up;
                // with 3 clips this gives an order such as 2, 0, 1. Random.Range with int
                // arguments excludes the maximum. The order is fixed for the life of the
                // coroutine, so every loop pass repeats it.
                List<int> indexes = new List<int>();
                for (int i = 0; i < sounds.Count; i++)
                {
                    int rnd = Random.Range(0, sounds.Count);
                    while (indexes.Contains(rnd))
                    {
                        rnd = Random.Range(0, sounds.Count);
                    }

                    indexes.Add(rnd);
                }

                // With loop true and at least one clip, this loop does not end on its own; only
                // StopCoroutine or StopAllCoroutines ends it.
                do
                {
                    for (int i = 0; i < sounds.Count; i++)
                    {
                        target.clip = sounds[indexes[i]];
                        target.Play();
                        yield return new WaitForSeconds(sounds[indexes[i]].length);
                    }
                } while (loop && sounds.Count > 0);
                // This is reached only when loop is false, after a single pass, or with no clips.
                ActiveAudioSources.Remove(target);
            }
        }
    }
    /// <summary>
    /// Same logic as PlayAmbientNoices, run on a separate source and clip list so both layers can
    /// play at once.
    /// </summary>
    public static IEnumerator PlayWindNoices(AudioSource target, List<AudioClip> sounds, bool loop)
    {
        if (!target.isPlaying)
        {
            if (!string.IsNullOrEmpty(DataManager.GetString(DataManager.Settings.audio)) && bool.Parse(DataManager.GetString(DataManager.Settings.audio)))
            {
                ActiveAudioSources.Add(target);
                List<int> indexes = new List<int>();
                for (int i = 0; i < sounds.Count; i++)
                {
                    int rnd = Random.Range(0, sounds.Count);
                    while (indexes.Contains(rnd))
                    {
                        rnd = Random.Range(0, sounds.Count);
                    }

                    indexes.Add(rnd);
                }

                do
                {
                    for (int i = 0; i < sounds.Count; i++)
                    {
                        target.clip = sounds[indexes[i]];
                        target.Play();
                        yield return new WaitForSeconds(sounds[indexes[i]].length);
                    }
                } while (loop && sounds.Count > 0);
                ActiveAudioSources.Remove(target);
            }
        }
    }

    /// <summary>
    /// Only the coroutines stop; the current clip keeps playing and the sources stay in
    /// ActiveAudioSources.
    /// </summary>
    public void StopAmbientNoices()
    {
        StopCoroutine(AmbientNoices);
        StopCoroutine(WindNoices);
    }
    public void StopAllSounds()
    {
        // This also stops PlaySound coroutines started here, so their Remove calls never run,
        // which is why the list is replaced instead of trimmed.
        StopAllCoroutines();

        foreach (var audio in ActiveAudioSources)
        {
            // Skips sources that Unity has destroyed, such as those that belonged to an unloaded
            // scene.
            if (audio != null)
            {
                audio.Stop();
                audio.clip = null;
            }
        }
        ActiveAudioSources = new List<AudioSource>();
    }
}
