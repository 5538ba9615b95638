/*
 * Builds and lays out a row or column of heart icons, and shows the hero's hit points by filling
 * the first HitPoints hearts and depleting the rest. Hearts are kept in _hearts in layout order,
 * so index i sits i spacings from FirstHeart. InitializingLives creates one heart per
 * TotalHitPoints, and AddHeart appends one and lays all of them out again. UpdateHealth and
 * RemoveHeart work from the end of the list through a reversed copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hearts : MonoBehaviour
{
    public enum Alignment
    {
        vertical,
        horizontal
    }

    [SerializeField]
    GameObject _heart;

    public Vector2 FirstHeart;
    public Alignment Align;

    float Spacing;

    List<GameObject> _hearts = new List<GameObject>();

    void Awake()
    {
        // This is integer division, so a screen 1080 pixels wide gives a spacing of 67, not 67.5.
        Spacing = Screen.width / 16;
        if (SystemInfo.deviceModel.Contains("iPad"))
        {
            Spacing = Screen.width / 16;
        }
    }

    public void AddHeart()
    {
        GameObject heartGameObject = Instantiate(_heart);
        heartGameObject.transform.SetParent(transform, false);
        // Resets the container's own scale, so each heart is sized against an unscaled parent.
        heartGameObject.transform.parent.localScale = Vector3.one;
        heartGameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        _hearts.Add(heartGameObject);

        // Every heart is depleted and moved back to FirstHeart before the first HitPoints are
        // refilled below, so each one pulses again.
        for (int i = 0; i < _hearts.Count; i++)
        {
            _hearts[i].GetComponent<Heart>().DepleteHeart();
            _hearts[i].transform.localPosition = FirstHeart;
            if (Align.Equals(Alignment.vertical))
            {
                // Translate moves along the heart's local axes by Spacing * i, so with spacing 67,
                // heart 3 sits 201 units up from FirstHeart.
                _hearts[i].transform.Translate(new Vector2(0, Spacing * i));
            }
            else if (Align.Equals(Alignment.horizontal))
            {
                _hearts[i].transform.Translate(new Vector2(Spacing * i, 0));
            }
        }

        // Filling needs HitPoints to be no larger than the number of hearts, or the index runs
        // past the list.
        for (int i = 0; i < CellGrid.Instance.Hero.HitPoints; i++)
        {
            _hearts[i].GetComponent<Heart>().FillHeart();
        }
    }

    public void InitializingLives()
    {
        for (int i = 0; i < CellGrid.Instance.Hero.TotalHitPoints; i++)
        {
            GameObject heartGameObject = Instantiate(_heart);
            heartGameObject.transform.SetParent(transform, false);
            heartGameObject.transform.parent.localScale = Vector3.one;
            heartGameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            _hearts.Add(heartGameObject);
        }

        for (int i = 0; i < _hearts.Count; i++)
        {
            _hearts[i].GetComponent<Heart>().DepleteHeart();
            _hearts[i].transform.localPosition = FirstHeart;
            if (Align.Equals(Alignment.vertical))
            {
                _hearts[i].transform.Translate(new Vector2(0, Spacing * i));
            }
            else if (Align.Equals(Alignment.horizontal))
            {
                _hearts[i].transform.Translate(new Vector2(Spacing * i, 0));
            }
        }

        UpdateHealth();
    }

    public void UpdateHealth()
    {
        // The reversed copy lets index 0 address the last heart. For example, 5 total and 3 hit
        // points deplete copy[0] and copy[1], which are hearts 4 and 3, and fill hearts 0 to 2.
        List<GameObject> copy = new List<GameObject>(_hearts);
        copy.Reverse();

        if (CellGrid.Instance.Hero.HitPoints < CellGrid.Instance.Hero.TotalHitPoints)
        {
            for (int i = 0; i < CellGrid.Instance.Hero.TotalHitPoints - CellGrid.Instance.Hero.HitPoints; i++)
            {
                copy[i].GetComponent<Heart>().DepleteHeart();
            }
            for (int i = 0; i < CellGrid.Instance.Hero.HitPoints; i++)
            {
                _hearts[i].GetComponent<Heart>().FillHeart();
            }
        }
        else
        {
            for (int i = 0; i < CellGrid.Instance.Hero.HitPoints; i++)
            {
                _hearts[i].GetComponent<Heart>().FillHeart();
            }
        }
    }

    public void RemoveHeart()
    {
        List<GameObject> copy = new List<GameObject>(_hearts);
        copy.Reverse();

        // Depletes TotalHitPoints hearts counting from the end, which needs at least that many
        // hearts in the list.
        for (int i = 0; i < CellGrid.Instance.Hero.TotalHitPoints; i++)
        {
            copy[i].GetComponent<Heart>().DepleteHeart();
        }
    }
}
