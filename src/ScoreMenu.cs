/*
 * Runs a score panel that fades in its title and cross icon, then uses the inherited transition
 * coroutines to darken the level and fly the "Score" child in. CallClose reverses these steps and
 * deactivates the object. OnEnable rebuilds the score text each time the panel is shown, reading
 * static ScoreManager values.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreMenu : TransitionEffects
{
    public Text ScoreText;
    public UnityEngine.UI.Text Title;
    public UnityEngine.UI.Image Cross;

    void Start()
    {
        // Title and cross start fully transparent so the Open fade has something to fade from.
        Color trans = new Color(1, 1, 1, 0);
        Title.color = trans;
        Cross.color = trans;
        GetComponentInChildren<Text>().text = "赏金";
    }

    void OnEnable()
    {
        UpdateText();
        StartCoroutine(Open());
    }

    public void CallClose()
    {
        StartCoroutine(Close());
    }

    IEnumerator Open()
    {
        yield return new WaitForSeconds(0.3f);

        Color solid = new Color(1, 1, 1, 1);
        // The loop stops at alpha 0.95 because lerping never lands on the target exactly; at 60
        // fps each step closes about 10/60, or 17%, of the gap.
        while (Title.color.a < 0.95f)
        {
            Title.color = Color.Lerp(Title.color, solid, 10 * Time.deltaTime);
            Cross.color = Color.Lerp(Cross.color, solid, 10 * Time.deltaTime);

            yield return null;
        }

        yield return StartCoroutine(LevelDarken(1, 0.1f));

        yield return FlyIn(transform.Find("Score").position, new Vector2(0, 1000), transform.Find("Score"), 4);
    }

    IEnumerator Close()
    {
        yield return FlyIn(transform.Find("Score").position, new Vector2(0, -500), transform.Find("Score"), 4);

        Color trans = new Color(1, 1, 1, 0);
        while (Title.color.a > 0.001f)
        {
            Title.color = Color.Lerp(Title.color, trans, 50 * Time.deltaTime);
        	Cross.color = Color.Lerp(Cross.color, trans, 50 * Time.deltaTime);
            yield return null;
        }

        yield return StartCoroutine(MenuLighten(0, 2));

        gameObject.SetActive(false);

        Title.color = new Color(1, 1, 1, 1);
        Cross.color = new Color(1, 1, 1, 1);
    }

    void UpdateText()
    {
        // Upgrades and level each add 1000 per point, and kills give a multiplier, so 25 kills
        // shows x1.25; the total is shown as stored, not computed here.
        ScoreText.text = "等级提升: " + ScoreManager.NoUpgrades + "\t\t\t\t(+" + ScoreManager.NoUpgrades * 1000 + ")\n"
                   +  "关卡级别: " + ScoreManager.Level + "\t\t\t\t\t\t(+" + ScoreManager.Level * 1000 + ")\n"
                   +  "击杀数: " + ScoreManager.KillCount + "\t\t\t\t\t(x" + (1 + 0.01f * ScoreManager.KillCount) + ")\n"
                   +  "总计赏金: " + ScoreManager.TotalScore;
    }
}
