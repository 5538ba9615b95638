/*
 * Runs the player's hero unit on the cell grid. The hero has three charge-counted abilities (jump,
 * range and heal), and each one drives a UI button that is looked up by name. A button click goes
 * to Ability.AbilityFunction, which toggles or fires the ability and sets the hero's State.
 * UpdateAbility then rebuilds every button's label, colours and click listener. State decides what
 * GetMoveDestination, FindAttackPath and RemoveObstaclesFrom return, so State must be set before
 * the grid asks for cells. Moves end with an item pickup and an exit check, and attacks and heals
 * end the turn through CellGridEndTurn. Static flags (maxOut, pulsateButton, dontJump,
 * freeItemOverlay) are shared between Update, Pulsate, Defend and UpdateAbility, and Initialize
 * must run first because it builds _abilities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;


public class MyHero : Unit
{
    public enum Abilities
    {
        jump,
        range,
        heal
    }

    /// <summary>
    /// Jump and RangeAttack change which cells count for moving and attacking. Heal is held while
    /// the Heal coroutine runs, and AbilityFunction ignores clicks during that time.
    /// </summary>
    public enum States
    {
        Move,
        Jump,
        RangeAttack,
        Heal
    }

    /// <summary>
    /// One ability with a charge count Amount, a cap Max and the UI button found from its Name.
    /// Pickups add to Amount clamped to Max, and a restock sets Amount straight to Max.
    /// </summary>
    [Serializable]
    public class Ability
    {
        public MyHero User;
        public Button Button;
        public string Name;
        public List<bool> Unlockables = new List<bool>();
        /// <summary>
        /// Index 1 lets AutoAttack refill this ability to Max when three or more enemies are hit.
        /// Index 2 makes using the ability toggle the hero's AdditionTurn.
        /// </summary>
        public List<bool> Applied = new List<bool>{false,false,false};
        public bool Active;
        public int Amount;
        public int Max;
        /// <summary>
        /// Added to the jump reach, to the range-attack reach and to the hit points a heal
        /// restores.
        /// </summary>
        public int Upgrade = 1;
        /// <summary>
        /// Charges gained per item picked up. The result is clamped to Max in ItemPickUp.
        /// </summary>
        public int Pickup = 1;
        public List<int> TimesUpgraded = new List<int> { 0, 0, 0 };

        public static bool pulsateFirst = false;
        /// <summary>
        /// Ends the PulsateRestock loop once a paid restock happens on this instance.
        /// </summary>
        bool Restocked;

        /// <summary>
        /// The button is looked up as Name + "Button", so "Jump" needs a scene object called
        /// "JumpButton". If GameObject.Find returns null, the GetComponent call throws a
        /// NullReferenceException.
        /// </summary>
        public Ability(MyHero _user, string _name, int _max)
        {
            User = _user;
            Name = _name;
            Max = _max;
            Button = GameObject.Find(Name + "Button").GetComponent<Button>();
        }

        /// <summary>
        /// Plays one sine pulse on the item button. The offset sin(2π·progress)·ButtonScaler is
        /// added to the starting scale until progress passes the loop constant, and the final line
        /// restores the exact start scale. The two-argument Vector3 sets z to 0 while the pulse
        /// plays.
        /// </summary>
        IEnumerator PulseRestock()
        {
            float progress = 0;
            var target = GameObject.Find("ItemButton").GetComponent<Button>();
            Vector3 start = target.transform.localScale;

            while (progress <= 0.5128205f)
            {
                target.transform.localScale = new Vector3((Mathf.Sin(progress * Mathf.PI * 2) * CellGrid.Instance.Hero.ButtonScaler.x) + start.x,
                    (Mathf.Sin(progress * Mathf.PI * 2)) * CellGrid.Instance.Hero.ButtonScaler.y + start.y);

                progress += Time.deltaTime;
                yield return null;
            }

            target.transform.localScale = start;
        }

        /// <summary>
        /// Repeats the restock pulse every 2 seconds until Restocked is set. The target button name
        /// is read from PlayerPrefs each cycle. Restocked is only checked between cycles, so the
        /// current pulse and its wait always finish first.
        /// </summary>
        IEnumerator PulsateRestock()
        {
            while (!Restocked)
            {
                float progress = 0;
                var target = GameObject.Find(PlayerPrefs.GetString("PulsateRestock") + "Button").GetComponent<Button>();
                Vector3 start = target.transform.localScale;

                while (progress <= 0.5128205f)
                {
                    target.transform.localScale = new Vector3((Mathf.Sin(progress * Mathf.PI * 2) * CellGrid.Instance.Hero.ButtonScaler.x) + start.x,
                        (Mathf.Sin(progress * Mathf.PI * 2)) * CellGrid.Instance.Hero.ButtonScaler.y + start.y);

                    progress += Time.deltaTime;
                    yield return null;
                }
                target.transform.localScale = start;
                yield return new WaitForSeconds(2);
            }
        }


        /// <summary>
        /// The three blocks below are separate ifs, not else-ifs. When a restock succeeds, Amount
        /// becomes Max, so the Amount &gt; 0 block also runs on the same click and the ability is
        /// activated immediately.
        /// </summary>
        public void AbilityFunction()
        {
            // Special condition for restock

            if (Amount == 0 && PlayerPrefs.GetInt("Restocks") == 0 && CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
                {
                CellGrid.Instance.Highlighted = null;
                ItemOverlay.darkenOverlay = true;

                // GetInt returns 0 for a missing key, so this flashing hint starts only until
                // FirstPulse has been stored as 1.
                if(PlayerPrefs.GetInt("FirstPulse") == 0 || !PlayerPrefs.HasKey("FirstPulse")){
                    PlayerPrefs.SetString("PulsateRestock", Name);
                    User.StartCoroutine(PulsateRestock());
                    PlayerPrefs.SetInt("FirstPulse", 1);
                }

                User.StartCoroutine(AudioManager.PlaySound(CellGrid.Instance.Hero.Audio,AudioManager.Instance.Button,0));
            }

            // Spends one stored restock from PlayerPrefs to refill this ability to Max. Setting
            // Restocked stops any running PulsateRestock hint.
            if (Amount == 0 && PlayerPrefs.GetInt("Restocks") > 0 && CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
            {
                CellGrid.Instance.Highlighted = null;
                PlayerPrefs.SetInt("Restocks", PlayerPrefs.GetInt("Restocks") - 1);
                Amount = Max;

                Restocks.updateRestock = true;
                User.UpdateAbility();
                User.Animator.CallRandomJump();
                User.StartCoroutine(PulseRestock());

                Restocked = true;

                User.StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.MenuAnimation, 0));

                // Pulses only the button whose Name matches one of the three built-in abilities.
                if (Name == "Heal") User.PulseButton(CellGrid.Instance.Hero.heal);
                if (Name == "Range") User.PulseButton(CellGrid.Instance.Hero.range);
                if (Name == "Jump") User.PulseButton(CellGrid.Instance.Hero.jump);
            }

            if (Amount > 0)
            {
                CellGrid.Instance.Highlighted = null;

                // Ignores clicks while a heal is playing out. Heal() keeps State at Heal until
                // CellGridEndTurn resets it to Move.
                if (User.State.Equals(States.Heal)) return;

                // Remove the aoe of landmine

                if (CellGrid.Instance.Explosives != null && CellGrid.Instance.Explosives.Selected)
                    CellGrid.Instance.Explosives.ShowRange(false);

                // Need to stop user from attacking for an ability to be used

                if (!User.Animator.NotMoving()) return; 

                // Whether the user dies while using one of the abilities

                if (CellGrid.Instance.Hero.HitPoints != 0) User.Animator.CallRandomJump(); 

                // Item overlay memory for cell existence

                if (Name == "Video") MyHero.freeItemOverlay = true; 

                // Jump and Range toggle on and off, so a second click on the same button cancels
                // them through the else branch below. Heal does not toggle and fires at once.
                if (Name != "Heal")
                {
                    CellGrid.Instance.Highlighted = null;
                    User.State = States.Move;
                    Active = !Active;
                }

                // Ability state changes

                if (Active || Name.Equals("Heal"))
                {
                    switch (Name)
                    {
                        case "Jump":
                            User.State = States.Jump;
                            if(CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial))
                                User.MarkMovementPath();
                            break;
                        case "Range":
                            User.State = States.RangeAttack;
                            if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial))
                                User.MarkAttackRangePath();
                            break;
                        case "Heal":

                            CellGrid.Instance.Highlighted = null;
                            User.State = States.Move;
                            User.CallHeal();
                            // In this method only the Heal case spends a charge.
                            Amount--;

                            break;
                    }

                    User.SetModelState(Name);

                    // Deactivates every other ability so no two toggles stay on together.
                    foreach (var item in User._abilities)
                    {
                        if (!item.Equals(this)) item.Active = false;
                    }
                }
                else
                {
                    User.State = States.Move;
                    User.SetModelState("Move");
                }

                // Rebuilds the grid state so the newly set State's cells are used for selection.
                User.Clicked(); // Default setting is move

                // In the tutorial the button is locked after one use. Otherwise labels and
                // listeners are refreshed.
                if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial)) Button.interactable = false;
                else User.UpdateAbility();
            }
        }

        // Ability state reset

        public void OnTurnEnd()
        {
            Active = false;
            User.UpdateAbility();
        }

        public void OnTurnRestart()
        {                                                                      
            Active = false;
            User.UpdateAbility();
        }

        public void OnTurnStart()
        {
            User.UpdateAbility();
        }

        /// <summary>
        /// Example for speed 2: the loop runs while progress ≤ 0.5 s. sin(π·2·progress) rises from
        /// 0 to 1 at 0.25 s and falls back to 0, giving one outward bump that peaks at start +
        /// height.
        /// </summary>
        public IEnumerator Pulse(Transform target, Vector2 height, float speed, Vector2 start)
        {
            // Logic on how to reduce via graphing the Ball Jumping via Sines
            // Formula reduced to-> S inx = Distance/Frequency. Instead of one as the frequency however we do it with speed to change the sine speed
            // Distance is transformed based on input in appropriate axis
            // 剪去公式的结果-> S inx =
            // 距离/频率。而不是我们用这样一个频率与速度来改变正弦速度
            // 根据适当轴的输入转换的距离

            float progress = 0;
            while (progress<= 1f / speed)
            {                                     
                target.localScale = new Vector3((Mathf.Sin(progress * Mathf.PI * speed) * height.x) + start.x, (Mathf.Sin(progress * Mathf.PI * speed)) * height.y + start.y);
                progress += Time.deltaTime;
                yield return null;
            }
            target.localScale = start;
        }

        /// <summary>
        /// Gives up to nine pulses two seconds apart, then one final pulse. When pulsateButton is
        /// false, each iteration is skipped without waiting, so the loop ends within the same
        /// frame.
        /// </summary>
        public IEnumerator Pulsate(Transform target, Vector2 height, float speed, Vector2 start)
        {
            for (int pulse = 0; pulse < 9; pulse++)
            {
                if (!MyHero.pulsateButton) continue;

                float progress = 0;
                while (progress <= 1f / speed)
                {
                    target.localScale = new Vector3((Mathf.Sin(progress * Mathf.PI * speed) * height.x) + start.x, (Mathf.Sin(progress * Mathf.PI * speed)) * height.y + start.y);
                    progress += Time.deltaTime;
                    yield return null; 
                }
                 
                target.localScale = start;
                yield return new WaitForSeconds(2);
            }

            if (MyHero.pulsateButton)
            {
                float progress = 0;
                while (progress <= 1f / speed)
                {
                    target.localScale = new Vector3((Mathf.Sin(progress * Mathf.PI * speed) * height.x) + start.x, (Mathf.Sin(progress * Mathf.PI * speed)) * height.y + start.y);
                    progress += Time.deltaTime;
                    yield return null;
                }
                target.localScale = start;
            }
        }
    }

    public States State;
    /// <summary>
    /// Caps healing. When HitPoints equals this value, UpdateAbility dims the heal button and gives
    /// it no listener.
    /// </summary>
    public int TotalHitPoints;

    GameObject _lives;
    /// <summary>
    /// Set when the hero is the last unit left. Update turns on GlowMaterial.clear, and AutoAttack
    /// skips ending the turn while it is set.
    /// </summary>
    public bool levelCleared;
    public bool UsedAdditionalAction;
    public int armor;
    public bool onHit;

    public static bool inRange;
    /// <summary>
    /// Gates every pulse in Ability.Pulsate.
    /// </summary>
    public static bool pulsateButton;

    public GameObject Model;

    /// <summary>
    /// Holds jump, range and heal in that order, built in Initialize. UpdateAbility and the turn
    /// hooks iterate it, so it must exist before they run.
    /// </summary>
    public List<Ability> _abilities;

    public List<Sprite> AbilitiesSprites;
    Sprite _originSprite;
    public Ability jump
    {
        get; set;
    }

    public Ability range
    {
        get; set;
    }

    public Ability heal
    {
        get; set;
    }

    /// <summary>
    /// Amplitude of every button pulse, per axis.
    /// </summary>
    public Vector2 ButtonScaler;
    /// <summary>
    /// Set when an ability named "Video" is used. UpdateAbility then hides the image and disables
    /// the Button component on every ability button.
    /// </summary>
    static bool freeItemOverlay;

    /// <summary>
    /// On the next Update all three abilities are refilled to Max and the flag is cleared.
    /// </summary>
    public static bool maxOut = false;

    /// <summary>
    /// Makes the next Defend skip its jump animation, and that Defend clears the flag.
    /// </summary>
    public static bool dontJump;

    /// <summary>
    /// Flipped each time an ability with Applied[2] is used, and reset to false after any other
    /// ability action.
    /// </summary>
    public bool AdditionTurn
    {
        get; set;
    }

    /// <summary>
    /// Keeps the hero's box collider from colliding with its own model mesh.
    /// </summary>
    public void Awake()
    {
        Physics.IgnoreCollision(transform.Find("Collider").GetComponent<BoxCollider>(),
             Model.GetComponentInChildren<MeshCollider>(), true);
    }

    public override void Initialize()
    {
        base.Initialize();

        _originSprite = GetComponent<SpriteRenderer>().sprite;
                
        _lives = GameObject.Find("Lives");

        jump = new Ability(this, "Jump", 3);
        range = new Ability(this, "Range", 3);
        heal = new Ability(this, "Heal", 3);

        // Main and Quick start with full charges and the tutorial starts empty. Any other mode
        // leaves Amount at the int default of 0.
        switch (CellGrid.Instance.GameMode) {
            case CellGrid.GameModes.Main:
            case CellGrid.GameModes.Quick:
                jump.Amount = 3;
                range.Amount = 3;
                heal.Amount = 3;
                break;

            case CellGrid.GameModes.Tutorial:
                jump.Amount = 0;
                range.Amount = 0;
                heal.Amount = 0;
                break;
        }

        // The list is built after the three Ability objects exist, and UpdateAbility below reads
        // it.
        _abilities = new List<Ability> { jump, range, heal };

        UpdateAbility();
    }

    void Update()
    {
        if(levelCleared){
            GlowMaterial.clear = true;
        }
        // Refills run here on the main thread, one frame after some other code sets maxOut.
        if (maxOut)
        {
            heal.Amount = heal.Max;
            range.Amount = range.Max;
            jump.Amount = jump.Max;
            maxOut = false;
        }
    }

    /// <summary>
    /// Deactivates all abilities, clears the model sprite and returns to Move before the base turn
    /// end.
    /// </summary>
    public override void OnTurnEnd()
    {
        foreach (var item in _abilities)
        {
            item.OnTurnEnd();
        }

        Model.GetComponent<SpriteRenderer>().sprite = null;

        State = States.Move;
        base.OnTurnEnd();
    }

    /// <summary>
    /// Waits until the hero has stopped moving before snapping it back into place.
    /// </summary>
    IEnumerator StartResetPlacement()
    {
        yield return new WaitUntil(StoppedMoving);
        ResetPlacement(this);
    }

    /// <summary>
    /// Clears Finished on every unit with a different PlayerNumber. In Main or Quick with the
    /// upgrade screen open, the grid enters a menu state that wraps the previous state. With the
    /// upgrade screen open in any other mode, the state is left unchanged.
    /// </summary>
    public override void OnTurnStart()
    {
        foreach(Unit e in CellGrid.Instance.Units.FindAll(u => !u.PlayerNumber.Equals(PlayerNumber)))
        {
            e.Finished = false;
        }

        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial))
            CellGrid.Instance.CellGridState = new CellGridStateTutorialUnitSelected(CellGrid.Instance, this);

        else if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main) && UpgradeController.Instance.Active)
        {
            CellGrid.Instance.CellGridState = new CellGridStateMenu(CellGrid.Instance, CellGrid.Instance.CellGridState);
        }

        else if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Quick) && UpgradeController.Instance.Active)
        {
            CellGrid.Instance.CellGridState = new CellGridStateMenu(CellGrid.Instance, CellGrid.Instance.CellGridState);
        }
        else if(!UpgradeController.Instance.Active)
        {
            CellGrid.Instance.CellGridState = new CellGridStateUnitSelected(CellGrid.Instance, this, false);
        }
        
        foreach (var item in _abilities)
        {
            item.OnTurnStart();
        }
        base.OnTurnStart();
    }

    public override void OnTurnRestart()
    {
        foreach (var item in _abilities)
        {
            item.OnTurnRestart();
        }
    }

    /// <summary>
    /// In Jump state, keeps cells on the same row, column or exact diagonal within MovementCost / 3
    /// + jump.Upgrade. Example: hero at (4,4) with reach 2 keeps (6,6) and (4,2) but not (6,5).
    /// </summary>
    public override List<Cell> GetMoveDestination(List<Cell> cells)
    {
        List<Cell> list = new List<Cell>();

        switch (State)
        {
            case States.Jump:
                list.AddRange(cells.FindAll(c => 
                    (
                    Mathf.Abs(Cell.OffsetCoord.x - c.OffsetCoord.x) == Mathf.Abs(Cell.OffsetCoord.y - c.OffsetCoord.y)
                    && Mathf.Abs(Cell.OffsetCoord.y - c.OffsetCoord.y) <= (Cell.MovementCost / 3) + FindAbility(jump).Upgrade)
                    ||   
                    (
                    Cell.OffsetCoord.x == c.OffsetCoord.x
                    && Mathf.Abs(Cell.OffsetCoord.y - c.OffsetCoord.y) <= (Cell.MovementCost / 3) + FindAbility(jump).Upgrade)
                    ||
                    (
                    Cell.OffsetCoord.y == c.OffsetCoord.y
                    &&  Mathf.Abs(Cell.OffsetCoord.x - c.OffsetCoord.x) <= (Cell.MovementCost / 3) + FindAbility(jump).Upgrade)));
                // Drops the hero's own cell and every cell GetNeighbours returns, so a jump cannot
                // land next to the hero or in place.
                list.RemoveAll(c => Cell.GetNeighbours(CellGrid.Instance.Cells).Contains(c) || c.Equals(Cell));
                break;
            default:
                list.AddRange(Cell.GetNeighbours(cells));
                break;
        }

        return list;
    }

    public List<Cell> GetMovableDestination(List<Cell> cells)
    {
        // Removes occupied cells from the move set but keeps the exit even when it is taken.
        return GetMoveDestination(cells).Except(GetMoveDestination(cells).FindAll(c => c.IsTaken && !c.IsExit)).ToList();
    }

    public override List<Cell> FindAttackPath(List<Cell> cells)
    {
        switch (State)
        {
            case States.RangeAttack:
                return FindRangeAttackPath(cells);

            default:
                return base.FindAttackPath(cells);
        }
    }

    /// <summary>
    /// Lists cells on the eight straight lines out to AttackRange + range.Upgrade, leaving out the
    /// hero's own cell. Obstacles are not considered here; RemoveObstaclesFrom applies them
    /// afterwards.
    /// </summary>
    public List<Cell> FindRangeAttackPath(List<Cell> cells)
    {
        return cells.FindAll(c => ((
        Mathf.Abs(Cell.OffsetCoord.x - c.OffsetCoord.x) == Mathf.Abs(Cell.OffsetCoord.y - c.OffsetCoord.y)
        && Mathf.Abs(Cell.OffsetCoord.y - c.OffsetCoord.y) <= AttackRange + FindAbility(range).Upgrade)
        ||
        (
        Cell.OffsetCoord.x == c.OffsetCoord.x 
        && Mathf.Abs(Cell.OffsetCoord.y - c.OffsetCoord.y) <= AttackRange + FindAbility(range).Upgrade)
        ||
        (
        Cell.OffsetCoord.y == c.OffsetCoord.y
        && Mathf.Abs(Cell.OffsetCoord.x - c.OffsetCoord.x) <= AttackRange + FindAbility(range).Upgrade))
        && (
        !c.Equals(Cell)));
    }

    /// <summary>
    /// The explicit cast throws InvalidCastException if other is not an Enemy.
    /// </summary>
    public override bool IsUnitAttackable(Unit other, List<Cell> list)
    {
        Enemy enemy = (Enemy)other;

        return base.IsUnitAttackable(enemy, list);
    }

    /// <summary>
    /// In RangeAttack state, each of the eight directions keeps a limit that starts at full reach
    /// and is pulled in to the nearest blocking cell. Cells past a blocker are dropped, but the
    /// blocker itself stays. Example: hero at (0,0), reach 3, blocker at (0,2): up becomes 2, so
    /// (0,1) and (0,2) stay and (0,3) is dropped.
    /// </summary>
    public override List<Cell> RemoveObstaclesFrom(List<Cell> list, List<Cell> ignore)
    {
        // This is the caller's list, not a copy. In the default branch RemoveAll changes the list
        // that was passed in.
        List<Cell> currentList = list;

        switch (State)
        {
            case States.RangeAttack:

                List<Cell> removeCell = new List<Cell>();

                Vector2 upleft = new Vector2(-AttackRange - FindAbility(range).Upgrade, AttackRange + FindAbility(range).Upgrade) + Cell.OffsetCoord;
                Vector2 upright = new Vector2(AttackRange + FindAbility(range).Upgrade, AttackRange + FindAbility(range).Upgrade) + Cell.OffsetCoord;
                Vector2 downright = new Vector2(AttackRange + FindAbility(range).Upgrade, -AttackRange - FindAbility(range).Upgrade) + Cell.OffsetCoord;
                Vector2 downleft = new Vector2(-AttackRange - FindAbility(range).Upgrade, -AttackRange - FindAbility(range).Upgrade) + Cell.OffsetCoord;

                float up = Cell.OffsetCoord.y + AttackRange + FindAbility(range).Upgrade;
                float right = Cell.OffsetCoord.x + AttackRange + FindAbility(range).Upgrade;
                float down = Cell.OffsetCoord.y - AttackRange - FindAbility(range).Upgrade;
                float left = Cell.OffsetCoord.x - AttackRange - FindAbility(range).Upgrade;

                foreach (var item in list)
                {
                    // A blocker is any cell IsCellMovableTo rejects, apart from the hero's own
                    // cell. Cells in ignore are taken out of this set below, so they never cut a
                    // line short.
                    if (!IsCellMovableTo(item) && item.OffsetCoord != Cell.OffsetCoord)
                        removeCell.Add(item);
                }

                foreach (var item in ignore)
                {
                    if (removeCell.Contains(item))
                        removeCell.Remove(item);
                }

                foreach (var item in removeCell)
                {
                    upright = (upright.x > item.OffsetCoord.x && upright.y > item.OffsetCoord.y
                        && item.OffsetCoord.x > Cell.OffsetCoord.x && item.OffsetCoord.y > Cell.OffsetCoord.y)
                        ? item.OffsetCoord
                        : upright;

                    upleft = (upleft.x < item.OffsetCoord.x && upleft.y > item.OffsetCoord.y
                        && item.OffsetCoord.x < Cell.OffsetCoord.x && item.OffsetCoord.y > Cell.OffsetCoord.y)
                        ? item.OffsetCoord
                        : upleft;

                    downright = (downright.x > item.OffsetCoord.x && downright.y < item.OffsetCoord.y
                        && item.OffsetCoord.x > Cell.OffsetCoord.x && item.OffsetCoord.y < Cell.OffsetCoord.y)
                        ? item.OffsetCoord
                        : downright;

                    downleft = (downleft.x < item.OffsetCoord.x && downleft.y < item.OffsetCoord.y
                        && item.OffsetCoord.x < Cell.OffsetCoord.x && item.OffsetCoord.y < Cell.OffsetCoord.y)
                        ? item.OffsetCoord
                        : downleft;

                    up = (up > item.OffsetCoord.y
                        && item.OffsetCoord.y > Cell.OffsetCoord.y && item.OffsetCoord.x == Cell.OffsetCoord.x)
                        ? item.OffsetCoord.y
                        : up;

                    down = (down < item.OffsetCoord.y
                        && item.OffsetCoord.y < Cell.OffsetCoord.y && item.OffsetCoord.x == Cell.OffsetCoord.x)
                        ? item.OffsetCoord.y
                        : down;

                    right = (right > item.OffsetCoord.x
                        && item.OffsetCoord.x > Cell.OffsetCoord.x && item.OffsetCoord.y == Cell.OffsetCoord.y)
                        ? item.OffsetCoord.x
                        : right;

                    left = (left < item.OffsetCoord.x
                        && item.OffsetCoord.x < Cell.OffsetCoord.x && item.OffsetCoord.y == Cell.OffsetCoord.y)
                        ? item.OffsetCoord.x
                        : left;
                }

                /* 
                 * Target the location of the cell, from the current unit towards different locations, returning the exact locations in the whole grid
                 */

                currentList = list.FindAll(delegate (Cell cell)
                 {
                     // Corner limits are tested as quadrant rectangles. Because the input comes
                     // from the eight lines, only cells on that diagonal reach these tests.
                     if (upright.x >= cell.OffsetCoord.x && upright.y >= cell.OffsetCoord.y && cell.OffsetCoord.x > Cell.OffsetCoord.x && cell.OffsetCoord.y > Cell.OffsetCoord.y)
                         return true;

                     if (upleft.x <= cell.OffsetCoord.x && upleft.y >= cell.OffsetCoord.y && cell.OffsetCoord.x < Cell.OffsetCoord.x && cell.OffsetCoord.y > Cell.OffsetCoord.y)
                         return true;

                     if (downright.x >= cell.OffsetCoord.x && downright.y <= cell.OffsetCoord.y && cell.OffsetCoord.x > Cell.OffsetCoord.x && cell.OffsetCoord.y < Cell.OffsetCoord.y)
                         return true;

                     if (downleft.x <= cell.OffsetCoord.x && downleft.y <= cell.OffsetCoord.y && cell.OffsetCoord.x < Cell.OffsetCoord.x && cell.OffsetCoord.y < Cell.OffsetCoord.y)
                         return true;

                     if (up >= cell.OffsetCoord.y && cell.OffsetCoord.y > Cell.OffsetCoord.y && cell.OffsetCoord.x == Cell.OffsetCoord.x)
                         return true;

                     if (down <= cell.OffsetCoord.y && cell.OffsetCoord.y < Cell.OffsetCoord.y && cell.OffsetCoord.x == Cell.OffsetCoord.x)
                         return true;

                     if (right >= cell.OffsetCoord.x && cell.OffsetCoord.x > Cell.OffsetCoord.x && cell.OffsetCoord.y == Cell.OffsetCoord.y)
                         return true;

                     if (left <= cell.OffsetCoord.x && cell.OffsetCoord.x < Cell.OffsetCoord.x && cell.OffsetCoord.y == Cell.OffsetCoord.y)
                         return true;

                     return false;
                 });

                break;
            default:
                // Outside RangeAttack, removes occupied cells unless they are listed in ignore.
                currentList.RemoveAll(c => c.IsTaken && !ignore.Contains(c));
                break;
        }

        return currentList;
    }

    /// <summary>
    /// Pickup waits for the move to finish. The exit check runs after the pickup, so charges are
    /// updated before the level ends.
    /// </summary>
    public override IEnumerator Move(Cell destinationCell, float jumpheight)
    {
        yield return StartCoroutine(base.Move(destinationCell, jumpheight));
        yield return StartCoroutine(ItemPickUp());

        if (Cell.Equals(CellGrid.Instance.Cells.Find(c => c.IsExit)))
        {

            if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial))
                yield return StartCoroutine(CellGrid.Instance.GoToNextTutorial());
            else
                yield return StartCoroutine(CellGrid.Instance.EndLevel());
        }
        
    }

    /// <summary>
    /// The base Defend is started without waiting, so the hit reaction and the random jump run at
    /// the same time.
    /// </summary>
    public override IEnumerator Defend(Unit other, int damage)
    {
        onHit = true;
        StartCoroutine(base.Defend(other, damage));

        if (!dontJump)
            yield return StartCoroutine(Animator.RandomJump());
        else
            dontJump = false;
    }

    /// <summary>
    /// Every unit's cell is put in ignore so units do not block the line. The shot hits every
    /// in-range unit between the hero and the target cell, inclusive, along the target's direction.
    /// Example: hero (0,0), target (0,3) hits units at (0,1) and (0,3) but not (0,4). If other is
    /// the hero's own cell, no branch matches and nothing is hit.
    /// </summary>
    public IEnumerator Shoot(Cell other)
    {
        isAttacking = true;

        List<Cell> ignore = new List<Cell>();
        CellGrid.Instance.Units.ForEach(u => ignore.Add(u.Cell));

        List<Unit> inRange = CellGrid.Instance.Units.FindAll(u => RemoveObstaclesFrom(FindRangeAttackPath(CellGrid.Instance.Cells), ignore).Contains(u.Cell));
        List<Unit> targets = new List<Unit>();

        if (other.OffsetCoord.x == Cell.OffsetCoord.x && other.OffsetCoord.y > Cell.OffsetCoord.y)
            targets.AddRange(inRange.FindAll(u => u.Cell.OffsetCoord.x == Cell.OffsetCoord.x && u.Cell.OffsetCoord.y > Cell.OffsetCoord.y
                && u.Cell.OffsetCoord.y <= other.OffsetCoord.y));
        else if (other.OffsetCoord.x > Cell.OffsetCoord.x && other.OffsetCoord.y == Cell.OffsetCoord.y)
            targets.AddRange(inRange.FindAll(u => u.Cell.OffsetCoord.x > Cell.OffsetCoord.x && u.Cell.OffsetCoord.y == Cell.OffsetCoord.y
                && u.Cell.OffsetCoord.x <= other.OffsetCoord.x));
        else if (other.OffsetCoord.x == Cell.OffsetCoord.x && other.OffsetCoord.y < Cell.OffsetCoord.y)
            targets.AddRange(inRange.FindAll(u => u.Cell.OffsetCoord.x == Cell.OffsetCoord.x && u.Cell.OffsetCoord.y < Cell.OffsetCoord.y
                && u.Cell.OffsetCoord.y >= other.OffsetCoord.y));
        else if (other.OffsetCoord.x < Cell.OffsetCoord.x && other.OffsetCoord.y == Cell.OffsetCoord.y)
            targets.AddRange(inRange.FindAll(u => u.Cell.OffsetCoord.x < Cell.OffsetCoord.x && u.Cell.OffsetCoord.y == Cell.OffsetCoord.y
                && u.Cell.OffsetCoord.x >= other.OffsetCoord.x));
        else if (other.OffsetCoord.x > Cell.OffsetCoord.x && other.OffsetCoord.y > Cell.OffsetCoord.y)
            targets.AddRange(inRange.FindAll(u => u.Cell.OffsetCoord.x > Cell.OffsetCoord.x && u.Cell.OffsetCoord.y > Cell.OffsetCoord.y
                && u.Cell.OffsetCoord.x <= other.OffsetCoord.x && u.Cell.OffsetCoord.y <= other.OffsetCoord.y));
        else if (other.OffsetCoord.x > Cell.OffsetCoord.x && other.OffsetCoord.y < Cell.OffsetCoord.y)
            targets.AddRange(inRange.FindAll(u => u.Cell.OffsetCoord.x > Cell.OffsetCoord.x && u.Cell.OffsetCoord.y < Cell.OffsetCoord.y
                && u.Cell.OffsetCoord.x <= other.OffsetCoord.x && u.Cell.OffsetCoord.y >= other.OffsetCoord.y));
        else if (other.OffsetCoord.x < Cell.OffsetCoord.x && other.OffsetCoord.y < Cell.OffsetCoord.y)
            targets.AddRange(inRange.FindAll(u => u.Cell.OffsetCoord.x < Cell.OffsetCoord.x && u.Cell.OffsetCoord.y < Cell.OffsetCoord.y
                && u.Cell.OffsetCoord.x >= other.OffsetCoord.x && u.Cell.OffsetCoord.y >= other.OffsetCoord.y));
        else if (other.OffsetCoord.x < Cell.OffsetCoord.x && other.OffsetCoord.y > Cell.OffsetCoord.y)
            targets.AddRange(inRange.FindAll(u => u.Cell.OffsetCoord.x < Cell.OffsetCoord.x && u.Cell.OffsetCoord.y > Cell.OffsetCoord.y
                && u.Cell.OffsetCoord.x >= other.OffsetCoord.x && u.Cell.OffsetCoord.y <= other.OffsetCoord.y));

        yield return StartCoroutine(Animator.MoveDirection.Rotate(other));

        Animator.CallAttackAnimation(other.transform, true);
        StartCoroutine(AudioManager.PlaySound(Audio, AudioManager.Instance.RangeAttack, 0));
        // Casts every target to Enemy, which throws if any hit unit is not an Enemy.
        AchievementManager.Instance.OnAttackAchievement(targets.ConvertAll(u => (Enemy)u), State);
        // Picks up an item without waiting, while the defends start below.
        StartCoroutine(ItemPickUp());

        foreach (Unit target in targets)
        {
            StartCoroutine(target.Defend(this, AttackFactor));
        }

        yield return new WaitUntil(CellGrid.Instance.NothingMoving);
    }

    /// <summary>
    /// Frees the previous cell and occupies the current one, then collects enemies on neighbouring
    /// cells. Every unit other than the hero is cast to Enemy.
    /// </summary>
    public void CallAutoAttack()
    {
        CellPre.IsTaken = false;
        Cell.IsTaken = true;

        List<Enemy> EnemyNeighbours = new List<Enemy>();
        List<Unit> units = new List<Unit>();
        List<Cell> cells = Cell.GetNeighbours(CellGrid.Instance.Cells);
        CellGrid.Instance.Units.ForEach(u => units.Add(u));

        foreach (Unit u in units)
        {
            if (!u.Equals(this))
            {
                Enemy E = (Enemy)u;

                if (cells.Contains(E.Cell))
                {
                    EnemyNeighbours.Add(E);
                }

            }
        }

        if (State.Equals(States.Jump) && jump.Applied[2]) AdditionTurn = !AdditionTurn;

        else AdditionTurn = false;

        SetModelState("Move");

        AchievementManager.Instance.OnAttackAchievement(EnemyNeighbours, State);

        // Standing on the exit never triggers an auto attack. Without one, the turn ends after 0.6
        // s following a jump or 0.2 s otherwise.
        if (EnemyNeighbours.Count > 0 && !Cell.IsExit)
        {
            StartCoroutine(AutoAttack(EnemyNeighbours));
        }
        else
        {
            float offset = (State.Equals(States.Jump)) ? 0.6f : 0.2f;
            // Invoke calls the method by its name string, so renaming CellGridEndTurn stops this
            // from working.
            Invoke("CellGridEndTurn", offset);
        }
    }

    /// <summary>
    /// Marks the hero finished, asks the grid to end the turn and puts the hero back in Move.
    /// </summary>
    public void CellGridEndTurn()
    {
        Finished = true;
        StartCoroutine(CellGrid.Instance.EndTurn());
        SetModelState("Move");
        State = States.Move;
    }

    public IEnumerator AutoAttack(List<Enemy> neighbours)
    {
        isAttacking = true;

        yield return new WaitUntil(Animator.NotMoving);

        /*
         * Damages enemies, and updates and displays the updated numbers
         */

        for (int i = 0; i < neighbours.Count; i++)
        {
            // Looks up whichever unit is currently on each neighbour's cell and waits for each hit
            // in turn.
            yield return StartCoroutine(DealDamage(CellGrid.Instance.Units.Find(u => neighbours[i].Cell.OffsetCoord == u.Cell.OffsetCoord)));
        }

        // Hitting three or more enemies refills each ability that has Applied[1] to its Max.
        if (neighbours.Count >= 3)
        {
            heal.Amount = (heal.Applied[1]) ? heal.Max : heal.Amount;
            jump.Amount = (jump.Applied[1]) ? jump.Max : jump.Amount;
            range.Amount = (range.Applied[1]) ? range.Max : range.Amount;
        }

        // This reads levelCleared before the line below recomputes it for the current board.
        if (!levelCleared)
            CellGridEndTurn();

        levelCleared = CellGrid.Instance.Units.Count.Equals(1) && CellGrid.Instance.Units.ElementAt(0).Equals(this);
    }

    public void CallRangeAttack(Unit other)
    {
        StartCoroutine(RangeAttack(other));
    }

    public IEnumerator RangeAttack(Unit other)
    {
        // Waits for the whole shot. Unlike AutoAttack, the turn always ends here even if the level
        // was cleared.
        HeroAnimator.HeroSmoke = true;
        yield return StartCoroutine(Shoot(other.Cell));

        if (State.Equals(States.RangeAttack) && range.Applied[2]) AdditionTurn = !AdditionTurn;
        else AdditionTurn = false;

        levelCleared = CellGrid.Instance.Units.Count.Equals(1) && CellGrid.Instance.Units.ElementAt(0).Equals(this);

        CellGridEndTurn();
    }

    /// <summary>
    /// Releases the cell so other units can enter it.
    /// </summary>
    protected override void OnDestroyed()
    {
        Cell.IsTaken = false;
    }

    /// <summary>
    /// In the tutorial, every call advances the step. The grid state is re-entered unless the hero
    /// is healing or range attacking.
    /// </summary>
    public IEnumerator ItemPickUp()
    {
        yield return StartCoroutine(StartResetPlacement());

        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial))
        {
            TutorialManager.Instance.Step++;

            if (!State.Equals(States.Heal) && !State.Equals(States.RangeAttack))
                CellGrid.Instance.CellGridState.OnStateEnter();
        }

        // ItemMaxed is true both when there is no item here and when the item's ability is already
        // full. In either case the cell's Item is only cleared.
        if (!ItemMaxed())
        {
            Item item = CellGrid.Instance.Items.Find(i => i.Cell.Equals(Cell));
            Destroy(item.gameObject);
            CellGrid.Instance.Items.Remove(item);
            Cell.Item = "None";
            // The item's ItemType is an Ability. Example: Amount 2, Pickup 1, Max 3 gives 3, and
            // Amount 3 + 1 would also clamp to 3.
            FindAbility(item.ItemType).Amount = Mathf.Clamp(FindAbility(item.ItemType).Amount + FindAbility(item.ItemType).Pickup, 0, FindAbility(item.ItemType).Max);

            StartCoroutine(FindAbility(item.ItemType).Pulse(FindAbility(item.ItemType).Button.transform, ButtonScaler, 2, FindAbility(item.ItemType).Button.transform.localScale));
            // Unity's Destroy takes effect at the end of the frame, so the item can still be
            // written here.
            item.postPos = item.transform.position;

            yield return StartCoroutine(AudioManager.PlaySound(Audio, AudioManager.Instance.ItemPickUp, 0));

        }
        else
        {
            Cell.Item = "None";
        }

        UpdateAbility();
    }

    /// <summary>
    /// List.Find returns null when no item is on the cell. Reading ItemType on null throws, and the
    /// catch turns that into true.
    /// </summary>
    public bool ItemMaxed()
    {
        Ability item = null;

        try
        {
            item = CellGrid.Instance.Items.Find(i => i.Cell.Equals(Cell)).ItemType;
            if (item != null)
                if (item.Amount >= item.Max)
                    return true;
            return false;
        }
        catch (Exception)
        {
            return true;
        }
    }

    /// <summary>
    /// Runs the same exit check as the end of Move, on its own: the tutorial advances, any other
    /// mode ends the level.
    /// </summary>
    public IEnumerator ExitEnter()
    {
        if (Cell.Equals(CellGrid.Instance.Cells.Find(c => c.IsExit)))
        {
            if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial))
                yield return StartCoroutine(CellGrid.Instance.GoToNextTutorial());
            else
                yield return StartCoroutine(CellGrid.Instance.EndLevel());
        }
    }

    public void MarkAttackRangePath()
    {
        List<Unit> attackableUnits = new List<Unit>();
        List<Cell> attackableCells = new List<Cell>();
        List<Cell> allPaths = new List<Cell>();

        // FindAttackPath depends on State, so this marks the range pattern only while State is
        // RangeAttack.
        List<Cell> path = FindAttackPath(CellGrid.Instance.Cells);
        List<Cell> uinitCell = new List<Cell>();
        foreach (Unit u in CellGrid.Instance.Units)
        {
            if (path.Contains(u.Cell))
            {
                uinitCell.Add(u.Cell);
            }
        }

        foreach (Unit u in CellGrid.Instance.Units)
        {
            if (u.PlayerNumber.Equals(PlayerNumber))
                continue;

            if (IsUnitAttackable(u, path))
            {
                attackableUnits.Add(u);
            }
        }

        attackableUnits.ForEach(u => attackableCells.Add(u.Cell));
        // Attackable units and the exit are passed as ignore, so they do not block the line.
        attackableCells.Add(CellGrid.Instance.Cells.Find(c => c.IsExit));

        if (CellGrid.Instance.Explosives != null)
            allPaths.Add(CellGrid.Instance.Explosives.Cell);

        // Outside RangeAttack, RemoveObstaclesFrom removes cells from path itself, so the marking
        // loops below see the filtered path.
        allPaths = RemoveObstaclesFrom(path, attackableCells);

        // Occupied cells stay unmarked unless they hold an attackable unit or the explosive.
        if (CellGrid.Instance.Explosives != null)
            allPaths.RemoveAll(c => c.IsTaken && !attackableCells.Contains(c) && !c.OffsetCoord.Equals(CellGrid.Instance.Explosives.Cell.OffsetCoord));
        else
            allPaths.RemoveAll(c => c.IsTaken && !attackableCells.Contains(c));

        /* 
        * Handles attack range and attackable path markers
        */

        foreach (Cell c in CellGrid.Instance.Cells.Except(path))
        {
            c.UnMark();
        }

        foreach (Cell c in path)
        {
            c.MarkAsAttackPath();
        }

        // Runs after the attack-path marks, so reachable targets get the attackable marker on top
        // of them.
        foreach (Cell c in allPaths)
        {
            c.MarkAsAttackablePath();
        }

        foreach (Cell c in CellGrid.Instance.Cells.Except(path))
        {
            c.UnMark();
        }
    }

    /// <summary>
    /// Marks free destinations as reachable and occupied non-exit ones as not reachable. Other
    /// cells are left as they were.
    /// </summary>
    public void MarkMovementPath()
    {
        List<Cell> path = GetMoveDestination(CellGrid.Instance.Cells);
        List<Cell> movablePath = GetMovableDestination(CellGrid.Instance.Cells);

        foreach (Cell c in movablePath)
        {
            c.MarkAsReachable();
        }

        foreach (Cell c in path.Except(movablePath))
        {
            c.MarkAsNotReachable();
        }
    }

    /// <summary>
    /// Ability does not override Equals, so this compares by reference. It returns the same
    /// instance if it is in _abilities and null otherwise.
    /// </summary>
    public Ability FindAbility(Ability ability)
    {
        return _abilities.Find(a => a.Equals(ability));
    }

    /// <summary>
    /// Matches Name exactly and is case-sensitive. It returns the first match or null.
    /// </summary>
    public Ability FindAbility2(string name)
    {
        return _abilities.Find(a => a.Name.Equals(name));
    }

    public void UpdateAbility()
    {
        foreach (Ability a in _abilities)
        {            
            // An active ability shows a fixed cancel label. Otherwise it shows the count, for
            // example " 2/3".
            a.Button.GetComponentInChildren<Text>().text = (!a.Active) ? " " + a.Amount + "/" + a.Max : (" 取消");

            if (MyHero.freeItemOverlay)
            {
                a.Button.GetComponent<Image>().enabled = false;
                a.Button.GetComponent<Button>().enabled = false;
            }
            
            if (a.Active)
            {
                a.Button.transform.Find("Cross").gameObject.SetActive(true);
                a.Button.transform.Find("Icon").gameObject.SetActive(false);

                if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
                    a.Button.transform.Find("Restock").gameObject.SetActive(false);

            }

            if (!a.Active)
            {
                a.Button.transform.Find("Cross").gameObject.SetActive(false);
                a.Button.transform.Find("Icon").gameObject.SetActive(true);

                if(CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
                    a.Button.transform.Find("Restock").gameObject.SetActive(false);

            }

            /* 
             * Sets your buttons state on turns
             */

            ColorBlock c = a.Button.colors;
            // Listeners are cleared every refresh and re-added only where a click is allowed, so
            // repeated calls never stack handlers.
            a.Button.onClick.RemoveAllListeners();

            if (a.Amount > 0)
            {
                // Example: heal at full HP with Amount 2 gets no listener and stays dimmed. Heal
                // below full HP gets a listener like any other ability.
                if (!a.Name.Equals("Heal") || !HitPoints.Equals(TotalHitPoints))
                {
                    c.normalColor = new Color(0.1f, 0.1f, 0.1f);
                    c.highlightedColor = new Color(0.96f, 0.96f, 0.96f);
                    c.disabledColor = new Color(0.1f, 0.1f, 0.1f);
                    a.Button.onClick.AddListener(a.AbilityFunction);
                }
            }

            if (a.Amount == 0)
            {
                c.normalColor = new Color(0.1f, 0.1f, 0.1f, 0.5f);
                c.highlightedColor = new Color(0.1f, 0.1f, 0.1f, 0.5f);
                c.disabledColor = new Color(0.1f, 0.1f, 0.1f, 0.5f);
                // In Main, an empty ability stays clickable as a restock button, with the Restock
                // icon in place of the usual icons.
                if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
                {
                    a.Button.onClick.AddListener(a.AbilityFunction);

                    c.normalColor = new Color(0.1f, 0.1f, 0.1f);
                    c.highlightedColor = new Color(0.96f, 0.96f, 0.96f);
                    c.disabledColor = new Color(0.1f, 0.1f, 0.1f);
                    a.Button.transform.Find("Restock").gameObject.SetActive(true);
                    a.Button.transform.Find("Icon").gameObject.SetActive(false);
                    a.Button.transform.Find("Cross").gameObject.SetActive(false);
                }
            }

            // Runs last, so a full-HP heal is dimmed even when the restock branch above gave it a
            // listener.
            if (a.Name.Equals("Heal") && HitPoints.Equals(TotalHitPoints))
            {
                c.normalColor = new Color(0.1f, 0.1f, 0.1f, 0.5f);
                c.highlightedColor = new Color(0.1f, 0.1f, 0.1f, 0.5f);
                c.disabledColor = new Color(0.1f, 0.1f, 0.1f, 0.5f);
            }

            a.Button.colors = c;
        }
    }

    public void CallHeal()
    {
        StartCoroutine(Heal());
    }

    /// <summary>
    /// Holding State at Heal stops other ability clicks, and the tutorial pickup does not re-enter
    /// the grid state. Example: HP 2, Total 3, Upgrade 2 gives 4, clamped to 3.
    /// </summary>
    public IEnumerator Heal()
    {
        State = States.Heal;
        heal.Button.interactable = false;

        yield return StartCoroutine(ItemPickUp());

        if (State.Equals(States.Heal) && heal.Applied[2]) AdditionTurn = !AdditionTurn;

        else AdditionTurn = false;

        HitPoints += heal.Upgrade;
        HitPoints = Mathf.Clamp(HitPoints, 0, TotalHitPoints);
        CellGrid.Instance.Lives.UpdateHealth();

        yield return StartCoroutine(AudioManager.PlaySound(Audio, AudioManager.Instance.Heal, 0));

        yield return new WaitForSeconds(0.3f);

        // iPad device models wait an extra 0.3 s before the jump.
        if (SystemInfo.deviceModel.Contains("iPad"))
            yield return new WaitForSeconds(0.3f);

        yield return StartCoroutine(Animator.RandomJump());

        heal.Button.interactable = true;
        CellGridEndTurn();
    }

    public void Clicked()
    {
        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial))
            CellGrid.Instance.CellGridState = new CellGridStateTutorialUnitSelected(CellGrid.Instance, this);

        else
            CellGrid.Instance.CellGridState = new CellGridStateUnitSelected(CellGrid.Instance, this, true);
    }

    /// <summary>
    /// Transform.Find also finds inactive children, so the hidden Upgrades panel can be found and
    /// shown. GameObject.Find only returns active objects.
    /// </summary>
    public void OpenUpgradeScreen()
    {
        GameObject.Find("Canvas").transform.Find("Upgrades").gameObject.SetActive(true);
    }

    public void PulseButton(Ability ability)
    {
        StartCoroutine(ability.Pulse(ability.Button.transform, ButtonScaler, 2, ability.Button.transform.localScale));
    }

    /// <summary>
    /// Starts the upgrade controller only after the hero has stopped moving.
    /// </summary>
    public IEnumerator JumpToUpgrade()
    {
        yield return new WaitUntil(StoppedMoving);
        UpgradeController.Instance.Initialize();
    }

    public void CallJumpToUpgrade()
    {
        StartCoroutine(JumpToUpgrade());
    }
}
