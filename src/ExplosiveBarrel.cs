/*
 * Explodes a barrel on its grid cell, hitting every unit within Radius rings of surrounding cells.
 * Explode first waits for the hero's Shoot at the barrel's cell, then gathers the units, frees the
 * cell, and starts the sound, screen shake and poof animation; after 0.1 s it starts Defend on
 * each unit. It then waits on the poofing flag before ending the hero's turn. ShowRange marks the
 * same area that GetAllUnitsInRange searches.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExplosiveBarrel : MonoBehaviour {
    public int Radius;
    public Cell Cell;
    public GameObject ExplosionPoof;

    /// <summary>
    /// Static, so every barrel polls it; the first barrel whose Update sees it explodes and clears
    /// it, so one barrel goes off per set.
    /// </summary>
    public static bool tutExplosion;

    public bool InstaDestroy;

    private bool poofing;

    public bool Selected;

    public void CallExplode() {
        StartCoroutine(Explode());
    }

    private void Update() {
        if (tutExplosion) {
            StartCoroutine(Explode());
            tutExplosion = false;
        }
    }

    public IEnumerator Explode() {
        HeroAnimator.HeroSmoke = true;
        yield return StartCoroutine(CellGrid.GetHero().Shoot(Cell));

        var units = GetAllUnitsInRange();
        Cell.UnMark();
        Cell.IsTaken = false;
        Cell.IsExplosive = false;

        StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.Explosion, 0));

        ScreenShake.shake = true;
        StartCoroutine(ExplosionAnimation(1.5f, new Vector2(0.75f, 0.75f), 1f, 1f));
        // Reports the hit units that belong to player 1 and have 1 hit point, before Defend is
        // started on any of them.
        AchievementManager.Instance.ExplosiveBarrelKills(units.FindAll(u => u.HitPoints.Equals(1) && u.PlayerNumber.Equals(1)).ConvertAll(u => (Enemy)u));

        yield return new WaitForSeconds(0.1f);

        foreach (var unit in units) {
            StartCoroutine(unit.Defend(Cell, 1));
            if (unit.PlayerNumber.Equals(0)) {
                CellGrid.Instance.Lives.UpdateHealth();
                StartCoroutine(unit.Animator.RandomJump());
            }
        }
        if (InstaDestroy)
            GetComponent<SpriteRenderer>().enabled = false;

        StartCoroutine(GameObject.Find("ExplodedBarrels").GetComponent<KillStacks>().MoveStack(transform, 20));
        var shadow = transform.Find("Shadow").gameObject;
        shadow.SetActive(false);

        // poofing is set before ExplosionAnimation's first yield, so it is already true here and
        // this waits until the poof ends.
        yield return new WaitUntil(NotPoofing);
        CellGrid.Instance.Hero.CellGridEndTurn();
        if (InstaDestroy) {
            Destroy(gameObject);
        }
    }

    public bool NotPoofing() {
        return !poofing;
    }

    public IEnumerator ExplosionAnimation(float speed, Vector2 height, float alphaHeight, float startAlpha) {
        poofing = true;
        var poof = Instantiate(ExplosionPoof);
        poof.transform.position = transform.position;
        var render = poof.GetComponent<SpriteRenderer>();

        // With the hero in RangeAttack and range.Applied[2] set, each explosion flips
        // AdditionTurn; in every other case it is cleared.
        if (CellGrid.Instance.Hero.State.Equals(MyHero.States.RangeAttack) && CellGrid.Instance.Hero.range.Applied[2])
            CellGrid.Instance.Hero.AdditionTurn = !CellGrid.Instance.Hero.AdditionTurn;
        else
            CellGrid.Instance.Hero.AdditionTurn = false;
        Vector2 normalScale = poof.transform.localScale;
        // Runs for 1/speed seconds while the sine rises from 0 to 1: scale grows by height, and
        // alpha (startAlpha minus alphaHeight times the sine) falls. With Explode's call (1.5,
        // 0.75, 1, 1) this lasts about 0.67 s, adds 0.75 to the scale and fades alpha from 1 to 0.
        for (float i = 0; i <= 1f / speed; i += Time.deltaTime) {
            poof.transform.localScale = new Vector3(Mathf.Sin(i * speed * Mathf.PI / 2) * height.x + normalScale.x,
                Mathf.Sin(i * speed * Mathf.PI / 2) * height.y + normalScale.y);
            render.color = new Color(render.color.r, render.color.g, render.color.b,
                Mathf.Sin(i * speed * Mathf.PI / 2 + Mathf.PI) * alphaHeight + startAlpha);
            yield return null;
        }
        Destroy(poof);
        poofing = false;
    }

    public List<Unit> GetAllUnitsInRange() {
        var neighbours = Cell.GetSurroundingCells();
        // Each pass adds the neighbours of every cell gathered so far, duplicates included, so
        // Radius 2 reaches two rings and Radius 1 or less keeps only the adjacent ring; Distinct
        // then removes repeats and the barrel's own cell is dropped.
        for (int j = 0; j < Radius - 1; j++) {
            var sublist = new List<Cell>();
            foreach (var neighbour in neighbours) {
                sublist.AddRange(neighbour.GetSurroundingCells());
            }
            neighbours.AddRange(sublist);
        }
        neighbours = neighbours.Distinct().ToList();
        neighbours.Remove(Cell);
        var result = new List<Unit>();
        foreach (var neighbour in neighbours) {
            // Matched by OffsetCoord, so units of any player, the hero included, are returned.
            var unit = CellGrid.Instance.Units
                .Find(u => u.Cell.OffsetCoord.Equals(neighbour.OffsetCoord));
            if (unit != null) {
                result.Add(unit);
            }
        }
        // Counts of 0 or 1 leave enemyCount unchanged; 4 or more are stored as 4.
        if (result.Count == 2) {
            AchievementManager.enemyCount = 2;
        }
        if (result.Count == 3) {
            AchievementManager.enemyCount = 3;
        }
        if (result.Count >= 4) {
            AchievementManager.enemyCount = 4;
        }
        return result;
    }

    public void ShowRange(bool on) {
        Selected = on;
        CellGrid.Instance.Cells.ForEach(c => c.UnMark());
        var neighbours = Cell.GetSurroundingCells();
        for (int j = 0; j < Radius - 1; j++) {
            var sublist = new List<Cell>();
            foreach (var neighbour in neighbours) {
                sublist.AddRange(neighbour.GetSurroundingCells());
            }
            neighbours.AddRange(sublist);
        }
        neighbours = neighbours.Distinct().ToList();
        neighbours.Remove(Cell);
        foreach (var neighbour in neighbours) {
            if (on) {
                // && binds before ||, so free cells and cells holding a unit get the attackable
                // mark, and taken cells without a unit get the attack mark.
                if (neighbour.IsTaken && CellGrid.Instance.Units
                    .Find(u => u.Cell.OffsetCoord.Equals(neighbour.OffsetCoord)) != null || !neighbour.IsTaken) {
                    neighbour.MarkAsAttackablePath();
                }
                else {
                    neighbour.MarkAsAttackPath();
                }
            }
            else {
                neighbour.UnMark();
            }
        }
    }
}
