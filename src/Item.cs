/*
 * Represents a pickup placed on the cell grid. Start records the rigidbody's default constraints
 * and the current position, and sets the spawn rate from the game mode. InitializeItem then
 * attaches the item to the cell containing it, writes the object's name into that cell, and binds
 * ItemType to the hero's ability that matches the item kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour {
  public Vector2 prePos;
  public Vector2 postPos;
  [Range (0, 1)]
  public float SpawnRate;
  [Range (0, 10)]
  public int SpawnAmount;
  public Cell Cell { get; set; }
  public enum Items {Medkit, Shoes, Bullet}
  public Items Name;
  public MyHero.Ability ItemType;
  public RigidbodyConstraints DefaultConstraints;

  // Use this for initialization
  public void Start () {
    DefaultConstraints = GetComponent<Rigidbody> ().constraints;
    prePos = transform.position;
    postPos = transform.position;
    // Main and Quick override the inspector value; in any other mode the inspector SpawnRate is
    // kept.
    if (CellGrid.Instance.GameMode.Equals (CellGrid.GameModes.Main)) {
      SpawnRate = 0.25f;
    }

    if (CellGrid.Instance.GameMode.Equals (CellGrid.GameModes.Quick)) {
      SpawnRate = 0.5f;
    }
  }

  public void InitializeItem (List<Cell> cells) {
    // Find returns the first cell in list order whose bounds contain the item.
    Cell = cells.Find (c => InsideCell (transform, c.transform));
    prePos = transform.position;
    postPos = transform.position;
    Cell.Item = gameObject.name;
    switch (Name) {
      case Items.Medkit:
        ItemType = CellGrid.Instance.Hero.heal;
        break;
      case Items.Shoes:
        ItemType = CellGrid.Instance.Hero.jump;
        break;
      case Items.Bullet:
        ItemType = CellGrid.Instance.Hero.range;
        break;
    }
  }

  /// <summary>
  /// Uses strict bounds on x and y only. For example, with widthCell 2 and a cell at x 4, the
  /// item's x must lie in (3, 5), so an item exactly on a shared edge belongs to neither cell.
  /// </summary>
  public bool InsideCell (Transform trans, Transform cell) {
    return
    trans.position.x < cell.position.x + CellGrid.Instance.widthCell / 2 &&
    trans.position.x > cell.position.x - CellGrid.Instance.widthCell / 2 &&
    trans.position.y < cell.position.y + CellGrid.Instance.heightCell / 2 &&
    trans.position.y > cell.position.y - CellGrid.Instance.heightCell / 2;
  }

}
