/*
 * Lays out the cell grid and fills a level on it, keeping one shared instance alive across scene
 * loads. Cells come from CellGrid's size and spacing. A hand-built scene has its pre-placed
 * objects matched to the cells under them. A fresh level is filled at random in a fixed order:
 * hero, exit, upgrade tile, enemies, obstacles, barrel, decorations, items. Every random pick
 * reads CellGrid.Instance.Cells, which must already hold the cells, and skips cells marked
 * IsTaken, so each step closes its cells to the later ones.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the grid and, for a fresh level, places the hero, the enemies and everything else on it.
/// One instance is kept across scene loads; a copy that comes with a later scene removes itself.
/// </summary>
public class PCGCellGenerator : MonoBehaviour
{
    public static PCGCellGenerator Instance;

    public GameObject CellPrefab;
    [Tooltip("The selectable heroes in SelectedCharacter order, each named Lumberman.")]
    public List<GameObject> Heroes;
    public List<GameObject> Enemies;
    public List<GameObject> Obstacles;
    public List<GameObject> Decorations;
    public List<GameObject> Items;
    public GameObject Exit;
    public GameObject UpgradeTile;
    public GameObject Barrel;

    [Header("Enemies")]
    [Range(1, 10)]
    public int EnemyAmount;
    [Tooltip("One more enemy every this many levels.")]
    [Range(1, 10)]
    public int LevelsPerEnemy;
    [Range(1, 20)]
    public int MaxEnemies;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            // A later copy removes itself, so the first instance's prefab lists and counts stay in
            // use after every load.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// GridWidth x GridHeight cells under the grid object, row by row from the bottom left.
    /// </summary>
    public List<Cell> GenerateGrid()
    {
        List<Cell> cells = new List<Cell>();
        CellGrid grid = CellGrid.Instance;
        for (int y = 0; y < grid.GridHeight; y++)
        {
            for (int x = 0; x < grid.GridWidth; x++)
            {
                GameObject square = Instantiate(CellPrefab);
                square.name = CellPrefab.name;
                square.transform.SetParent(grid.transform);
                // Cells are appended with x running fastest, so a cell's index is y * GridWidth +
                // x. With GridWidth 8, cell (3, 2) is index 19, and widthCell 1.5 puts x = 3 at
                // local x 4.5.
                square.transform.localPosition = new Vector3(x * grid.widthCell, y * grid.heightCell, 0);
                Cell cell = square.GetComponent<Cell>();
                cell.OffsetCoord = new Vector2(x, y);
                cells.Add(cell);
            }
        }
        return cells;
    }

    /// <summary>
    /// Puts the units, exits, barrels and obstacles a scene was built with onto the cells under
    /// them.
    /// </summary>
    public void CheckPreSpawnedUnits()
    {
        foreach (Unit unit in FindObjectsOfType<Unit>())
        {
            // Each unit is initialized as soon as it is registered, so it sees only the units
            // found before it. Every pre-placed object must sit inside some cell, because the cell
            // found is used at once.
            unit.Cell = CellUnder(unit.transform);
            unit.Cell.IsTaken = true;
            CellGrid.Instance.Units.Add(unit);
            unit.Initialize();
        }
        foreach (highlightExit exit in FindObjectsOfType<highlightExit>())
        {
            Cell cell = CellUnder(exit.transform);
            cell.IsExit = true;
            cell.IsTaken = true;
        }
        foreach (ExplosiveBarrel barrel in FindObjectsOfType<ExplosiveBarrel>())
        {
            barrel.Cell = CellUnder(barrel.transform);
            barrel.Cell.IsTaken = true;
            barrel.Cell.IsExplosive = true;
            // Explosives holds a single barrel, so with several barrels in the scene it ends up as
            // the last one found.
            CellGrid.Instance.Explosives = barrel;
        }
        foreach (Obstacle obstacle in FindObjectsOfType<Obstacle>())
        {
            Cell cell = CellUnder(obstacle.transform);
            cell.IsTaken = true;
            cell.Obstacle = obstacle.name;
        }
    }

    /// <summary>
    /// The hero starts on the bottom row and the exit waits on the top row. One more enemy comes
    /// every LevelsPerEnemy levels, and none starts within two steps of the hero.
    /// </summary>
    public void GenerateLevel()
    {
        CellGrid grid = CellGrid.Instance;
        int level = DataManager.GetInt(DataManager.SaveData.level);

        Cell heroCell = RandomFreeCell(c => c.OffsetCoord.y == 0);
        // SelectedCharacter is 1-based: 1 picks Heroes[0], and the value must lie between 1 and
        // Heroes.Count. The chosen prefab must carry MyHero.
        MyHero hero = (MyHero)PlaceUnit(Heroes[PlayerPrefs.GetInt("SelectedCharacter") - 1], heroCell);

        Cell exitCell = RandomFreeCell(c => c.OffsetCoord.y == grid.GridHeight - 1);
        exitCell.IsExit = true;
        exitCell.IsTaken = true;
        PlaceOn(Exit, exitCell);

        Cell upgradeCell = RandomFreeCell(c => c.GetDistance(heroCell) > 1);
        upgradeCell.IsUpgrade = true;
        upgradeCell.IsTaken = true;
        PlaceOn(UpgradeTile, upgradeCell);

        // Integer division adds one enemy per LevelsPerEnemy levels past the first. For example,
        // EnemyAmount 2, LevelsPerEnemy 3 and level 7 give 2 + 6 / 3 = 4, and MaxEnemies then caps
        // that. Level 1 gives exactly EnemyAmount.
        int enemies = System.Math.Min(EnemyAmount + (level - 1) / LevelsPerEnemy, MaxEnemies);
        List<Enemy> placed = new List<Enemy>();
        for (int i = 0; i < enemies; i++)
        {
            Cell cell = RandomFreeCell(c => c.GetDistance(heroCell) > 2);
            // A crowded grid ends the loop early, so fewer enemies may appear, and Index still
            // runs 0, 1, 2 in placement order.
            if (cell == null)
                break;
            Enemy enemy = (Enemy)PlaceUnit(Enemies[Random.Range(0, Enemies.Count)], cell);
            enemy.Index = i;
            placed.Add(enemy);
        }

        foreach (GameObject prefab in Obstacles)
        {
            // SpawnAmount is read from the prefab. Each copy marks its cell taken, and the loop
            // stops once no free cell is left.
            for (int i = 0; i < prefab.GetComponent<Obstacle>().SpawnAmount; i++)
            {
                Cell cell = RandomFreeCell(c => c.GetDistance(heroCell) > 1);
                if (cell == null)
                    break;
                cell.IsTaken = true;
                cell.Obstacle = PlaceOn(prefab, cell).name;
            }
        }

        // Exactly one barrel per level. It is moved to the cell's world position but, unlike the
        // objects placed through PlaceOn, it is not parented to the cell.
        Cell barrelCell = RandomFreeCell(c => c.GetDistance(heroCell) > 1);
        GameObject barrel = Instantiate(Barrel);
        barrel.name = Barrel.name;
        barrel.transform.position = barrelCell.transform.position;
        barrel.GetComponent<ExplosiveBarrel>().Cell = barrelCell;
        barrelCell.IsTaken = true;
        barrelCell.IsExplosive = true;
        grid.Explosives = barrel.GetComponent<ExplosiveBarrel>();

        foreach (GameObject prefab in Decorations)
        {
            for (int i = 0; i < prefab.GetComponent<Decoration>().SpawnAmount; i++)
            {
                // Decorations need a free cell that has no decoration yet, and they do not mark it
                // taken, so items can still land on the same cells.
                Cell cell = RandomFreeCell(c => c.Decoration.Equals("None"));
                if (cell == null)
                    break;
                cell.Decoration = PlaceOn(prefab, cell).name;
            }
        }

        // Each of an item's SpawnAmount copies stays with the chance its Start gives for the mode.
        foreach (GameObject prefab in Items)
        {
            for (int i = 0; i < prefab.GetComponent<Item>().SpawnAmount; i++)
            {
                Cell cell = RandomFreeCell(c => c.Item.Equals("None"));
                if (cell == null)
                    break;
                Item item = Instantiate(prefab).GetComponent<Item>();
                // Start is called by hand so that SpawnRate is set before the roll. With SpawnRate
                // 0.25, a copy stays when Random.value is below 0.25, about one time in four.
                item.Start();
                if (Random.value >= item.SpawnRate)
                {
                    Destroy(item.gameObject);
                    // A dropped copy still uses up one of the SpawnAmount tries but leaves its
                    // cell free, so SpawnAmount is only an upper bound.
                    continue;
                }
                item.name = prefab.name;
                item.transform.SetParent(LoadManager.Instance.ItemParent);
                item.transform.position = cell.transform.position;
                item.Cell = cell;
                cell.Item = item.name;
                grid.Items.Add(item);
            }
        }

        // Units are initialized only after every cell has been filled: the hero first, then the
        // enemies in placement order.
        hero.Initialize();
        placed.ForEach(e => e.Initialize());
        DataManager.Instance.InitializeItems(hero);
    }

    /// <summary>
    /// Parents the unit under DataManager's UnitParent, registers it and marks its cell taken, but
    /// does not call Initialize; callers do that themselves.
    /// </summary>
    public Unit PlaceUnit(GameObject prefab, Cell cell)
    {
        GameObject go = Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParent(DataManager.Instance.UnitParent);
        go.transform.position = cell.transform.position;
        Unit unit = go.GetComponent<Unit>();
        unit.Cell = cell;
        cell.IsTaken = true;
        CellGrid.Instance.Units.Add(unit);
        return unit;
    }

    GameObject PlaceOn(GameObject prefab, Cell cell)
    {
        GameObject go = Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParent(cell.transform);
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    Cell RandomFreeCell(System.Predicate<Cell> match)
    {
        List<Cell> cells = CellGrid.Instance.Cells.FindAll(c => !c.IsTaken && match(c));
        // Filters the whole grid on every call, so each pick sees the cells taken by earlier
        // picks. When no cell matches, it returns null.
        return cells.Count == 0 ? null : cells[Random.Range(0, cells.Count)];
    }

    Cell CellUnder(Transform trans)
    {
        // Returns the first cell for which DataManager.InsideCell holds, or null when there is
        // none.
        return CellGrid.Instance.Cells.Find(c => DataManager.InsideCell(trans, c.transform));
    }
}
