/*
 * Drives the tutorial's instruction panels. Awake finds eight step objects by name and hides them.
 * Each frame, Update compares TutorialManager.Instance's Scene and Step with fixed pairs, so each
 * panel shows at its step and hides at a later step. Step2c instead appears when the static step2c
 * flag is set. While the hero is moving, it also hides every ImageFader and Fader through their
 * static disable flags, and clears those flags again once movement stops.
 */
using UnityEngine;
using System.Collections;

public class InstructionManager : MonoBehaviour
{
    public GameObject Step1;
    public GameObject Step2c;
    public GameObject Step4;
    public GameObject Step8;
    public GameObject Step10;
    public GameObject Step13;
    public GameObject Step15;
    public GameObject Step16;

    public static bool step2b;
    public static bool step2c;
    public static bool step5b;
    public static bool step5c;
    public static bool step11b;
    public static bool step14b;

    float fadeTimer = .25f;

    /// <summary>
    /// GameObject.Find returns only active objects, so each step panel must be active when the
    /// scene loads. A missing one makes the SetActive call throw. Doing this in Awake hides them
    /// before the first frame is drawn.
    /// </summary>
    public void Awake()
    {
        Step1 = GameObject.Find("Step1");
        Step1.SetActive(false);

        Step2c = GameObject.Find("Step2c");
        Step2c.SetActive(false);

        Step4 = GameObject.Find("Step4");
        Step4.SetActive(false);

        Step8 = GameObject.Find("Step8");
        Step8.SetActive(false);

        Step10 = GameObject.Find("Step10");
        Step10.SetActive(false);

        Step13 = GameObject.Find("Step13");
        Step13.SetActive(false);

        Step15 = GameObject.Find("Step15");
        Step15.SetActive(false);

        Step16 = GameObject.Find("Step16");
        Step16.SetActive(false);
    }
    void Start()
    {
        // These flags are static and keep their values across scene loads, so they are reset here
        // for each new tutorial scene.
        step2c = false;
        step11b = false;
    }

    // Update is called once per frame
    void Update()
    {
        // All panel updates and fader control are skipped when Step1 is null or destroyed.
        if (Step1 != null)
        {
            if (TutorialManager.Instance.Scene.Equals(1) && TutorialManager.Instance.Step.Equals(1))
                Step1.SetActive(true);
            if (TutorialManager.Instance.Scene.Equals(1) && TutorialManager.Instance.Step.Equals(2))
                Step1.SetActive(false);

            // step2c is set elsewhere. Reaching step 3 or 4 hides the panel again, and because
            // this check runs first, the hide wins in the same frame.
            if (TutorialManager.Instance.Scene.Equals(1) && step2c)
                Step2c.SetActive(true);
            if (TutorialManager.Instance.Scene.Equals(1) && TutorialManager.Instance.Step.Equals(3))
                Step2c.SetActive(false);
            if (TutorialManager.Instance.Scene.Equals(1) && TutorialManager.Instance.Step.Equals(4))
                Step2c.SetActive(false);

            if (TutorialManager.Instance.Scene.Equals(2) && TutorialManager.Instance.Step.Equals(4))
                Step4.SetActive(true);
            if (TutorialManager.Instance.Scene.Equals(2) && TutorialManager.Instance.Step.Equals(5))
                Step4.SetActive(false);

            if (TutorialManager.Instance.Scene.Equals(3) && TutorialManager.Instance.Step.Equals(8))
                Step8.SetActive(true);
            if (TutorialManager.Instance.Scene.Equals(3) && TutorialManager.Instance.Step.Equals(9))
                Step8.SetActive(false);

            if (TutorialManager.Instance.Scene.Equals(3) && TutorialManager.Instance.Step.Equals(10))
            {
                Step10.SetActive(true);
            }
            if (TutorialManager.Instance.Scene.Equals(3) && TutorialManager.Instance.Step.Equals(11))
                Step10.SetActive(false);

            if (TutorialManager.Instance.Scene.Equals(4) && TutorialManager.Instance.Step.Equals(13))
            {
                Step13.SetActive(true);
            }
            if (TutorialManager.Instance.Scene.Equals(4) && TutorialManager.Instance.Step.Equals(14))
                Step13.SetActive(false);
            if (TutorialManager.Instance.Scene.Equals(4) && TutorialManager.Instance.Step.Equals(15))
            {
                Step15.SetActive(true);
            }
            // Step 16 swaps panels in one frame: Step15 is hidden and Step16 is shown.
            if (TutorialManager.Instance.Scene.Equals(4) && TutorialManager.Instance.Step.Equals(16))
            {
                Step15.SetActive(false);
                Step16.SetActive(true);
            }
            if (TutorialManager.Instance.Scene.Equals(4) && TutorialManager.Instance.Step.Equals(17))
                Step16.SetActive(false);

            // When the hero is not moving, a new Waiter coroutine starts every frame. The faders
            // come back only about 0.01 seconds after movement stops.
            if (CellGrid.Instance.Hero.isMoving)
            {
                ImageFader.disable = true;
                Fader.disable = true;
            }
            else
            {
                StartCoroutine(Waiter());
            }
        }
    }

    IEnumerator Waiter()
    {
        yield return new WaitForSeconds(.01f);
        ImageFader.disable = false;
        Fader.disable = false;
    }
}
