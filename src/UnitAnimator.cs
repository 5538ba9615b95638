/*
 * Plays a grid unit's visual animations as coroutines: hops between cells, attack and defend
 * shakes, hit tilts, jumps in place, wiggles of the Base child, scale-and-fade growth, and bullet
 * shots for some named units. They coordinate through shared flags: Unit.isMoving,
 * Unit.isAttacking, Wiggling and MoveDirection.Rotating, which NotMoving combines so that Shake
 * and Wiggle can wait until the unit is idle. Shake sets shoot for the soldier names, and the next
 * FixedUpdate spawns the bullets while the Trigger collider is briefly disabled. MoveAnimation
 * also pushes an item on the destination cell, slides the origin cell's item back, and spawns
 * landing particles chosen by scene name. FastForwardAnimations snaps any running state to its
 * end.
 */
using System.Collections;
using UnityEngine;

public class UnitAnimator : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake; almost every method reads HitPoints, isMoving or isAttacking from it, so
    /// Awake must have run first.
    /// </summary>
    protected Unit Unit;
    public GameObject GunSmoke;
    public Transform GunPos;

    /// <summary>
    /// Switched on by MuzzleFlash and off again about 0.133 s later.
    /// </summary>
    public GameObject muzzle;

    /// <summary>
    /// Index 0 is used for Main0, Quick0 and the tutorial scenes, and indexes 1 to 5 for Main1 to
    /// Main5 and Quick1 to Quick5. These are spawned only for big landings in MoveAnimation.
    /// </summary>
    public GameObject BigJumpPrefab0;
    public GameObject BigJumpPrefab1;
    public GameObject BigJumpPrefab2;
    public GameObject BigJumpPrefab3;
    public GameObject BigJumpPrefab4;
    public GameObject BigJumpPrefab5;

    /// <summary>
    /// Chosen by scene in the same way as the big jump prefabs, and spawned at every MoveAnimation
    /// and Jump landing.
    /// </summary>
    public GameObject SmallJumpPrefab0;
    public GameObject SmallJumpPrefab1;
    public GameObject SmallJumpPrefab2;
    public GameObject SmallJumpPrefab3;
    public GameObject SmallJumpPrefab4;
    public GameObject SmallJumpPrefab5;

    /// <summary>
    /// Must carry a Rigidbody, because fireBullet reads it right after instantiating.
    /// </summary>
    public GameObject bullet;
    /// <summary>
    /// Its euler angles orient each bullet, which is then pushed along its own local up axis.
    /// </summary>
    public GameObject modelRotation;
    public GameObject bulletPosition;    

    /// <summary>
    /// Magnitude of the impulse, so each bullet's velocity change is 500 divided by its Rigidbody
    /// mass.
    /// </summary>
    private int speedOfBullet = 500;
    private GameObject scene;
    /// <summary>
    /// Its collider is turned off in FixedUpdate before bullets spawn, and turned back on 0.01 s
    /// later by Reactivate.
    /// </summary>
    public GameObject Trigger;

    /// <summary>
    /// Set by Shake and consumed on the next physics step, so each Shake gives a single volley.
    /// </summary>
    public bool shoot;

    /*****************************************************
		Startup
	*****************************************************/
    void Awake()
    {
        Wiggling = false;
        Unit = GetComponent<Unit>();
    }

    [Header("MoveAnimation")]
    [Range(0.0f, 20.0f)]
    public float MovementSpeed;

    [Range(0.0f, 20.0f)]
    public float SmallJumpHeightMin;

    [Range(0.0f, 20.0f)]
    public float SmallJumpHeightMax;

    /// <summary>
    /// MoveAnimation scales both its height argument and this value by -100 and compares them, so
    /// the big landing effect plays only when a caller passes exactly this value.
    /// </summary>
    [Range(0.0f, 200.0f)]
    public float BigJumpHeight;

    /// <summary>
    /// Used by RandomJump as the speed of its jump.
    /// </summary>
    [Header("AbilityShake")]
    [Range(1.0f, 10.0f)]
    public float AbilityShakeSpeed;

    /// <summary>
    /// RandomJump picks a jump height between this value and the maximum.
    /// </summary>
    [Range(0.0f, 5.0f)]
    public float AbilityJumpShakeHeightMin;

    [Range(5.0f, 15.0f)]
    public float AbilityJumpShakeHeightMax;

    [Header("AttackShake")]
    [Range(1.0f, 10.0f)]
    public float AttackShakeSpeed;

    /// <summary>
    /// Multiplied by the unit direction vector in CallAttackAnimation and CallDefendAnimation to
    /// get the Shake amplitude in world units.
    /// </summary>
    [Range(0.0f, 0.2f)]
    public float AttackShakeHeight;

    /// <summary>
    /// Rotate is awaited before player 0's moves, and its Rotating flag is part of NotMoving.
    /// </summary>
    public WalkDirection MoveDirection;

    /// <summary>
    /// Degrees of tilt for CallHit. Min and max may be set in either order, because CallHit swaps
    /// them.
    /// </summary>
    [Range(0, 45)]
    public float HitShakeHeightMin;

    [Range(0, 45)]
    public float HitShakeHeightMax;

    [Header("Wiggle")]
    public GameObject Base;

    [Range(0.0f, 10.0f)]
    public float WiggleSpeed;

    /// <summary>
    /// RandomJump and MoveAnimation pick a wiggle amplitude in degrees from this range.
    /// </summary>
    [Range(0.0f, 22.5f)]
    public float MinWiggle;

    [Range(0.0f, 22.5f)]
    public float MaxWiggle;

    /// <summary>
    /// With both flags set, each wiggle picks X or Y at random. With neither set, Wiggle falls back
    /// to Y.
    /// </summary>
    [Tooltip("One must be selected. If you select both it chooses a random axis")]
    public bool useX = true;
    [Tooltip("One must be selected. If you select both it chooses a random axis")]
    public bool useY = true;

    /// <summary>
    /// Target position of the current MoveAnimation, possibly offset by a quarter cell when pushing
    /// an item. FastForwardAnimations snaps the unit here.
    /// </summary>
    public Vector3 Destination
    {
        get;
        set;
    }

    /// <summary>
    /// True only while Wiggle's loop runs, and part of the NotMoving check.
    /// </summary>
    public bool Wiggling
    {
        get;
        set;
    }

    /// <summary>
    /// Written only by FastForwardAnimations: true when an attack, move or wiggle was snapped,
    /// false when a rotation was.
    /// </summary>
    public bool Played
    {
        get;
        set;
    }

	/// <summary>
	/// fireBullet starts one of these for each bullet, so BlueSoldier's three shots start three of
	/// them, and each re-enables the collider.
	/// </summary>
	IEnumerator Reactivate()
    {
        yield return new WaitForSeconds(0.01f);
        Trigger.GetComponent<Collider>().enabled = true;
    }

    private void FixedUpdate()
    {
        if (shoot)
        {
            Trigger.GetComponent<Collider>().enabled = false;
            Vector3 pos = bulletPosition.transform.position;
            fireBullet(pos);

            // BlueSoldier fires three bullets from the same point. fireBullet gives each one its
            // own random spread.
            if (name == "BlueSoldier")
            {
                fireBullet(pos);
                fireBullet(pos);
            }

            // Cleared so the volley is not repeated on the next physics step.
            shoot = false;
        }
    }

    void fireBullet(Vector3 pos)
    {
        GameObject instance = Instantiate(bullet, pos, Quaternion.identity);
        Vector3 rot = modelRotation.transform.eulerAngles;

        if (name == "BlueSoldier")
        {
            // Adds a spread of up to 5 degrees either way around z, leaving x and y as the
            // model's.
            rot = new Vector3(modelRotation.transform.eulerAngles.x, modelRotation.transform.eulerAngles.y, modelRotation.transform.eulerAngles.z + Random.Range(-5f, 5f));
        }

        instance.transform.eulerAngles = rot;

        // The direction is read after the rotation is applied. For example, z = 0 pushes toward
        // world up, and z = 90 pushes toward world -x.
        Vector3 dir = instance.transform.up;
        instance.GetComponent<Rigidbody>().AddForce(dir * speedOfBullet, ForceMode.Impulse);
        StartCoroutine(Reactivate());
    }


    public virtual void CallWiggle(int times, Vector2 height, float speed, Vector2 start)
    {
        StartCoroutine(Wiggle(times, height, speed, start));
    }

    /// <summary>
    /// Does nothing for units with HitPoints at or below zero, and in that case Wiggling is left as
    /// it was.
    /// </summary>
    public virtual IEnumerator Wiggle(int times, Vector2 height, float speed, Vector2 start)
    {
        if (Unit.HitPoints > 0)
        {
            Wiggling = true;

            Vector2 axis = Vector2.zero;

            //Setting the axis 
            if (useX && useY)
            {
                // The integer overload excludes its upper bound, so i is 0 or 1.
                int i = Random.Range(0,2);
                switch (i)
                {
                    case 0:
                        axis = Vector2.right;
                        break;
                    case 1: 
                        axis = Vector2.up;
                        break;
                }
            }
            else if (useX)
            {
                axis = Vector2.right;
            }
            else if (useY)
            {
                axis = Vector2.up;
            }
            else
            {
                axis = Vector2.up;
            }
            // Runs for times/speed seconds, and the sine completes a half cycle every 1/speed
            // seconds. For example, times 2 and speed 4 give 0.5 s: one swing forward and one
            // back, ending near zero.
            for (float t = 0; t <= times / speed; t += Time.deltaTime)
            {
                // Only the chosen axis gets a nonzero angle, and z is written as 0 on every frame.
                Base.transform.eulerAngles = new Vector3((Mathf.Sin(t * Mathf.PI * speed) * height.x + start.x) * axis.x, (Mathf.Sin(t * Mathf.PI * speed) * height.y + start.y) * axis.y);

                yield return null;
            }

            Wiggling = false;
            // Clears the x and y tilt, which the last frame may not have brought exactly to zero,
            // and keeps z.
            Base.transform.eulerAngles = new Vector3(0, 0, Base.transform.eulerAngles.z);
            // The coroutine ends only once NotMoving holds, so anything yielding on it also waits
            // for the unit to be idle.
            yield return new WaitUntil(NotMoving);        
        }
    }

    public virtual IEnumerator Shake(int times, Vector2 height, float speed, Vector2 start)
    {
        // Smoke and the muzzle flash appear at once, while the shot itself waits for FixedUpdate
        // and the shake waits for the unit to be idle.
        if (name == "YellowSoldier" || name == "BlueSoldier" || name == "RedSoldier")
        {
            shoot = true;
            Instantiate(GunSmoke, GunPos.position, GunPos.rotation);
            StartCoroutine(MuzzleFlash());
        }

        // Waits for other animations to end, then claims isMoving so that later Shakes and Wiggles
        // wait for this one.
        yield return new WaitUntil(NotMoving);

        Unit.isMoving = true;

        for (float t = 0; t <= times / speed; t += Time.deltaTime)
        {
            // Offsets from start by sin times height, with z set to 0. For example, times 1 and
            // speed 5 last 0.2 s, with the full offset reached at 0.1 s.
            transform.position = new Vector3(Mathf.Sin(t * Mathf.PI * speed) * height.x + start.x, Mathf.Sin(t * Mathf.PI * speed) * height.y + start.y);

            yield return null;
        }
       
        // Ends the attack state after the lunge.
        if (Unit.isAttacking)
        {
            Unit.isAttacking = false;
        }

        // Snaps back to start, because the final frame rarely lands exactly where the sine is
        // zero.
        transform.position = start;
        Unit.isMoving = false;
    }

    private IEnumerator MuzzleFlash()
    {
        muzzle.SetActive(true);
        // A rate of 7.5 keeps the flash visible for about 0.133 s.
        float flashRate = 7.5f;
        yield return new WaitForSeconds(1 /flashRate);
        muzzle.SetActive(false);

    }

    public virtual IEnumerator MoveAnimation(Transform unit, Cell destination, Cell origin, float speed, float height, Unit.Direction direction, bool moveToReset = false, MyHero hero = null)
    {
        // Turns height into a negative z amplitude; for example, 50 becomes -0.5.
        height = height / -100;

        // Only during player 0's turn: the unit first turns toward the destination (skipped on
        // reset moves), then waits until the grid reports nothing moving.
        if (CellGrid.Instance.CurrentPlayerNumber.Equals(0))
        {
            if (!moveToReset) { yield return StartCoroutine(MoveDirection.Rotate(destination)); }
            yield return new WaitUntil(CellGrid.Instance.NothingMoving);
        }

        // The move sound plays unless a hero is given and is in the Jump state.
        if (hero != null && !hero.State.Equals(MyHero.States.Jump) || hero == null)
        {
            switch (unit.name)
            {
                case "Lumberman": StartCoroutine(AudioManager.PlaySound(unit.GetComponent<Unit>().Audio, AudioManager.Instance.HeroMove)); break;
                case "YellowSoldier": StartCoroutine(AudioManager.PlaySound(unit.GetComponent<Unit>().Audio, AudioManager.Instance.EnemyMove)); break;
                case "BlueSoldier": StartCoroutine(AudioManager.PlaySound(unit.GetComponent<Unit>().Audio, AudioManager.Instance.EnemyMove)); break;
                case "OrangeSoldier": StartCoroutine(AudioManager.PlaySound(unit.GetComponent<Unit>().Audio, AudioManager.Instance.EnemyMove)); break;
                case "RedSoldier": StartCoroutine(AudioManager.PlaySound(unit.GetComponent<Unit>().Audio, AudioManager.Instance.EnemyMove)); break;
            }
        }

        Unit.isMoving = true;

        // Zero means no constraint. The item is looked up by the destination's offset coordinate.
        RigidbodyConstraints constraints = 0;
        Item item = CellGrid.Instance.Items.Find(i => i.Cell.OffsetCoord.Equals(destination.OffsetCoord));

        // A cell counts as holding an item only when its Item string is not "None" and a matching
        // Item object exists.
        if (!destination.Item.Equals("None") && item != null)
        {
            constraints = item.DefaultConstraints;
        }

        Vector3 offset = Vector3.zero;

        if (!destination.Item.Equals("None") && item != null)
        {
            // The item is pushed only for a hero whose ItemMaxed is true or for a player 1 unit,
            // and only if the unit is alive. Otherwise the unit stops at the cell centre.
            if ((hero != null && hero.ItemMaxed()) || Unit.PlayerNumber == 1)
            {
                if (Unit.HitPoints > 0)
                {
                    // Stores the item's position before the push as prePos.
                    CellGrid.Instance.Items.Find(i => i.Cell.OffsetCoord.Equals(destination.OffsetCoord)).prePos = CellGrid.Instance.Items.Find(i => i.Cell.OffsetCoord.Equals(destination.OffsetCoord)).transform.position;
                    // Destination moves a quarter cell along the direction, and offset is the
                    // opposite quarter. The item's position is frozen on the perpendicular axis.
                    // For example, with up and heightCell 1, Destination is the cell plus (0,
                    // 0.25) and offset is (0, -0.25).
                    switch (direction)
                    {
                        case Unit.Direction.up:
                            Destination = destination.transform.position + new Vector3(0, CellGrid.Instance.heightCell / 4);
                            constraints = CellGrid.Instance.Items.Find(i => i.Cell.Equals(destination)).DefaultConstraints | RigidbodyConstraints.FreezePositionX;
                            offset = new Vector3(0, -CellGrid.Instance.heightCell / 4);
                            break;
                        case Unit.Direction.down:
                            Destination = destination.transform.position + new Vector3(0, -CellGrid.Instance.heightCell / 4);
                            constraints = CellGrid.Instance.Items.Find(i => i.Cell.Equals(destination)).DefaultConstraints | RigidbodyConstraints.FreezePositionX;
                            offset = new Vector3(0, CellGrid.Instance.heightCell / 4);
                            break;
                        case Unit.Direction.left:
                            Destination = destination.transform.position + new Vector3(-CellGrid.Instance.widthCell / 4, 0);
                            constraints = CellGrid.Instance.Items.Find(i => i.Cell.Equals(destination)).DefaultConstraints | RigidbodyConstraints.FreezePositionY;
                            offset = new Vector3(CellGrid.Instance.widthCell / 4, 0);
                            break;
                        case Unit.Direction.right:
                            Destination = destination.transform.position + new Vector3(CellGrid.Instance.widthCell / 4, 0);
                            constraints = CellGrid.Instance.Items.Find(i => i.Cell.Equals(destination)).DefaultConstraints | RigidbodyConstraints.FreezePositionY;
                            offset = new Vector3(-CellGrid.Instance.widthCell / 4, 0);
                            break;
                    }
                    CellGrid.Instance.Items.Find(i => i.Cell.Equals(destination)).GetComponent<BoxCollider>().enabled = true;
                    // postPos holds the offset for now and is replaced by the item's final world
                    // position after the move.
                    CellGrid.Instance.Items.Find(i => i.Cell.OffsetCoord.Equals(destination.OffsetCoord)).postPos = offset;
                }
                else
                {
                    Destination = destination.transform.position;
                }
            }
            else
            {
                Destination = destination.transform.position;
            }
        }
        else
        {
            Destination = destination.transform.position;
        }

        if (!destination.Item.Equals("None") && item != null)
        {
            // The constraints go on the item before the unit starts moving. Without an item,
            // constraints stays zero and nothing is applied.
            CellGrid.Instance.Items.Find(i => i.Cell.Equals(destination)).GetComponent<Rigidbody>().constraints = constraints;
        }

        // Used to turn travelled distance into a 0 to 1 fraction. If the unit already stands at
        // Destination, the loop below never runs.
        float distance = Vector2.Distance(unit.position, Destination);

        bool wiggled = false;

        // Looked up by the origin cell's coordinate. It is used only if origin.Item is not "None".
        Item previousItem = CellGrid.Instance.Items.Find(i => i.Cell.OffsetCoord.Equals(origin.OffsetCoord));

        // Only x and y are compared. MoveTowards reaches the target exactly, so the loop does end.
        while (new Vector2(transform.position.x, transform.position.y) != new Vector2(Destination.x, Destination.y))
        {
            float diff = distance - Vector2.Distance(unit.position, Destination);
            // This gives a sine arc of travelled/distance times π: 0 at the start and end, and the
            // full height halfway. For example, with height -0.5 and half the distance covered,
            // progress is -0.5.
            float progress = Mathf.Sin((diff / distance) * Mathf.PI) * height;

            // On every frame the origin item's collider is disabled, its default constraints are
            // restored, and it slides back to its cell centre at the unit's speed.
            if (!origin.Item.Equals("None") && previousItem != null)
            {
                previousItem.GetComponent<BoxCollider>().enabled = false;
                previousItem.GetComponent<Rigidbody>().constraints = previousItem.DefaultConstraints;
                previousItem.transform.position = Vector2.MoveTowards(previousItem.transform.position, origin.transform.position, Time.deltaTime * speed);
            }

            Transform baseT = unit.transform.Find("Base");
            baseT.position = new Vector3(unit.position.x, unit.position.y, progress);

            Transform shadow = unit.transform.Find("Shadow");
            // With a negative height the shadow shrinks mid-hop; for example, progress -0.25 gives
            // scale 0.5.
            shadow.transform.localScale = new Vector2(1 + progress * 2, 1 + progress * 2);

            unit.position = Vector2.MoveTowards(unit.position, new Vector2(Destination.x, Destination.y), Time.deltaTime * speed);

            // diff is 0 on the first frame, so this holds at once. The wiggled flag limits it to a
            // single wiggle per move.
            if (diff <= distance / 4 && wiggled == false)
            {
                wiggled = true;
                float wiggle = Random.Range(MinWiggle, MaxWiggle);
                CallWiggle(2, new Vector2(wiggle, wiggle), WiggleSpeed, Vector2.zero);
            }

            yield return 0;
        }

        if (!destination.Item.Equals("None") && item != null)
        {
            // The item is halted and fully frozen, then set dynamic again with all constraints
            // kept, and placed at destination plus offset.
            item.GetComponent<Rigidbody>().isKinematic = true;
            item.GetComponent<Rigidbody>().velocity = Vector3.zero;
            item.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionX;
            item.GetComponent<Rigidbody>().isKinematic = false;
            item.transform.position = destination.transform.position + offset;
            item.postPos = item.transform.position;
        }

        // Scenes missing from these lists get no landing particles.
        if (Application.loadedLevelName == "Main0"  || Application.loadedLevelName == "Quick0"  || Application.loadedLevelName == "Tutorial" || Application.loadedLevelName == "Tutorial1" || Application.loadedLevelName == "Tutorial2" || Application.loadedLevelName == "Tutorial3")
        {
            ParticleSystem SmallJump1 = Instantiate(SmallJumpPrefab0).GetComponent<ParticleSystem>();
            SmallJump1.transform.position = transform.position;
        }
        if (Application.loadedLevelName == "Main1" || Application.loadedLevelName == "Quick1") 
        {
            ParticleSystem SmallJump2 = Instantiate(SmallJumpPrefab1).GetComponent<ParticleSystem>();
            SmallJump2.transform.position = transform.position;
        }
        if (Application.loadedLevelName == "Main2" || Application.loadedLevelName == "Quick2")
        {
            ParticleSystem SmallJump3 = Instantiate(SmallJumpPrefab2).GetComponent<ParticleSystem>();
            SmallJump3.transform.position = transform.position;
        }
        if (Application.loadedLevelName == "Main3" || Application.loadedLevelName == "Quick3")
        {
            ParticleSystem SmallJump4 = Instantiate(SmallJumpPrefab3).GetComponent<ParticleSystem>();
            SmallJump4.transform.position = transform.position;
        }
        if (Application.loadedLevelName == "Main4" || Application.loadedLevelName == "Quick4")
        {
            ParticleSystem SmallJump5 = Instantiate(SmallJumpPrefab4).GetComponent<ParticleSystem>();
            SmallJump5.transform.position = transform.position;
        }
        if (Application.loadedLevelName == "Main5" || Application.loadedLevelName == "Quick5")
        {
            ParticleSystem SmallJump6 = Instantiate(SmallJumpPrefab5).GetComponent<ParticleSystem>();
            SmallJump6.transform.position = transform.position;
        }

        // Both sides get the same -100 scaling. This branch reads hero.Audio, so a big jump needs
        // a hero to be passed.
        if (height.Equals(BigJumpHeight/-100))
        {
            if (Application.loadedLevelName == "Main0" || Application.loadedLevelName == "Quick0" || Application.loadedLevelName == "Tutorial" || Application.loadedLevelName == "Tutorial1" || Application.loadedLevelName == "Tutorial2" || Application.loadedLevelName == "Tutorial3")
            {
                ParticleSystem BigJump1 = Instantiate(BigJumpPrefab0).GetComponent<ParticleSystem>();
                BigJump1.transform.position = transform.position;
            }
            if (Application.loadedLevelName == "Main1" || Application.loadedLevelName == "Quick1")
            {
                ParticleSystem BigJump2 = Instantiate(BigJumpPrefab1).GetComponent<ParticleSystem>();
                BigJump2.transform.position = transform.position;
            }
            if (Application.loadedLevelName == "Main2" || Application.loadedLevelName == "Quick2")
            {
                ParticleSystem BigJump3 = Instantiate(BigJumpPrefab2).GetComponent<ParticleSystem>();
                BigJump3.transform.position = transform.position;
            }
            if (Application.loadedLevelName == "Main3" || Application.loadedLevelName == "Quick3")
            {
                ParticleSystem BigJump4 = Instantiate(BigJumpPrefab3).GetComponent<ParticleSystem>();
                BigJump4.transform.position = transform.position;
            }
            if (Application.loadedLevelName == "Main4" || Application.loadedLevelName == "Quick4")
            {
                ParticleSystem BigJump5 = Instantiate(BigJumpPrefab4).GetComponent<ParticleSystem>();
                BigJump5.transform.position = transform.position;
            }
            if (Application.loadedLevelName == "Main5" || Application.loadedLevelName == "Quick5")
            {
                ParticleSystem BigJump6 = Instantiate(BigJumpPrefab5).GetComponent<ParticleSystem>();
                BigJump6.transform.position = transform.position;
            }

            StartCoroutine(AudioManager.PlaySound(hero.Audio, AudioManager.Instance.BigLand));
        }

        // Final snap: z is set to 0, Base goes back to its local origin and the shadow to scale 1,
        // undoing any leftover from the last frame.
        unit.position = new Vector3(Destination.x, Destination.y, 0);
        Transform baseTransform = unit.transform.Find("Base");
        baseTransform.transform.localPosition = new Vector3(0, 0, 0);
        Transform shadowTransform = unit.transform.Find("Shadow");
        shadowTransform.transform.localScale = new Vector2(1, 1);

        Base.transform.eulerAngles = Vector3.zero;
        // The walk direction child keeps only its facing around z.
        Base.GetComponentInChildren<WalkDirection>().transform.eulerAngles = new Vector3(0, 0, Base.GetComponentInChildren<WalkDirection>().transform.eulerAngles.z);

        // After a normal hero move, a cleared level ends the turn and frees the hero's previous
        // cell. Otherwise the hero auto-attacks. Reset moves skip both.
        if (hero != null)
        {
            if (!moveToReset)
            {
                if (hero.levelCleared)
                {
                    hero.CellGridEndTurn();
                    hero.CellPre.IsTaken = false;
                }
                else
                {
                    hero.CallAutoAttack();
                }
            }
        }

        // Cleared last, so code waiting on NotMoving resumes only after the follow-up calls above.
        Unit.isMoving = false;
    }

    /// <summary>
    /// Returns true if an attack, move or wiggle was completed. A rotation snap sets the result to
    /// false, but a wiggle handled after it sets it back to true.
    /// </summary>
    public virtual bool FastForwardAnimations()
    {
        bool played = false;

        if (GetComponent<Unit>().isAttacking == true)
        {
            Played = true;

            // A pending attack is resolved at once by dealing its damage to the grid's hero.
            GetComponent<Unit>().CallDealDamage(CellGrid.Instance.Hero);

            GetComponent<Unit>().isAttacking = false;
            played = true;
        }

        if (GetComponent<Unit>().isMoving == true)
        {
            Played = true;
            // The unit jumps straight to the move's target. Base's tilt is cleared, but its
            // position and the shadow scale are left as they are.
            transform.position = new Vector3(Destination.x, Destination.y, 0);
            Base.transform.eulerAngles = Vector3.zero;
            Base.GetComponentInChildren<WalkDirection>().transform.eulerAngles = new Vector3(0, 0, Base.GetComponentInChildren<WalkDirection>().transform.eulerAngles.z);
            GetComponent<Unit>().isMoving = false;
            played = true;
        }

        if (MoveDirection.Rotating)
        {
            Played = false;
            Base.GetComponentInChildren<WalkDirection>().transform.eulerAngles = new Vector3(0, 0, Base.GetComponentInChildren<WalkDirection>().EndAngle);
            MoveDirection.Rotating = false;
            played = false;
        }

        if (Wiggling)
        {
            Played = true;
            Base.transform.eulerAngles = new Vector3(0, 0, Base.transform.eulerAngles.z);
            Wiggling = false;
            played = true;
        }

        return played;
    }

    /// <summary>
    /// Hops in place: Base rises along z by a sine arc around the target's starting z, while the
    /// shadow scales three times the progress.
    /// </summary>
    public virtual IEnumerator Jump(Transform target, int times, float height, float speed)
    {
        Unit.isMoving = true;

        height = height / -100;
        float progress = 0;
        float zPosition = target.position.z;

        // For example, times 1 and speed 5 give a single arc lasting 0.2 s.
        for (float t = 0; t <= times / speed; t += Time.deltaTime)
        {
            progress = Mathf.Sin(t * Mathf.PI * speed) * height + zPosition;
            Base.transform.position = new Vector3(transform.position.x, transform.position.y, progress);

            Transform shadow = transform.Find("Shadow");
            shadow.transform.localScale = new Vector2(1 + progress * 3, 1 + progress * 3);

            yield return null;
        }

        // The landing sound uses the target's Unit audio, not this unit's.
        StartCoroutine(AudioManager.PlaySound(target.GetComponent<Unit>().Audio, AudioManager.Instance.Land));

        Base.transform.position = new Vector3(transform.position.x, transform.position.y, 0);

        if (Application.loadedLevelName == "Main0" || Application.loadedLevelName == "Quick0" || Application.loadedLevelName == "Tutorial" || Application.loadedLevelName == "Tutorial1" || Application.loadedLevelName == "Tutorial2" || Application.loadedLevelName == "Tutorial3")
        {
            ParticleSystem SmallJump1 = Instantiate(SmallJumpPrefab0).GetComponent<ParticleSystem>();
            SmallJump1.transform.position = transform.position;
        }
        if (Application.loadedLevelName == "Main1" || Application.loadedLevelName == "Quick1")
        {
            ParticleSystem SmallJump2 = Instantiate(SmallJumpPrefab1).GetComponent<ParticleSystem>();
            SmallJump2.transform.position = transform.position;
        }
        if (Application.loadedLevelName == "Main2" || Application.loadedLevelName == "Quick2")
        {
            ParticleSystem SmallJump3 = Instantiate(SmallJumpPrefab2).GetComponent<ParticleSystem>();
            SmallJump3.transform.position = transform.position;
        }
        if (Application.loadedLevelName == "Main3" || Application.loadedLevelName == "Quick3")
        {
            ParticleSystem SmallJump4 = Instantiate(SmallJumpPrefab3).GetComponent<ParticleSystem>();
            SmallJump4.transform.position = transform.position;
        }
        if (Application.loadedLevelName == "Main4" || Application.loadedLevelName == "Quick4")
        {
            ParticleSystem SmallJump5 = Instantiate(SmallJumpPrefab4).GetComponent<ParticleSystem>();
            SmallJump5.transform.position = transform.position;
        }
        if (Application.loadedLevelName == "Main5" || Application.loadedLevelName == "Quick5")
        {
            ParticleSystem SmallJump6 = Instantiate(SmallJumpPrefab5).GetComponent<ParticleSystem>();
            SmallJump6.transform.position = transform.position;
        }
        if (Unit.isAttacking)
        {
            Unit.isAttacking = false;
        }

        // The unit ends at the target's x and y, with z reset to 0.
        transform.position = target.position;
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        Unit.isMoving = false;
    }

    /// <summary>
    /// Uses a quarter sine over 1/speed seconds. Scale goes from start to start + height, and
    /// because sin(x + π) = -sin x, alpha falls from startAlpha toward startAlpha - alphaHeight.
    /// For example, speed 2 lasts 0.5 s.
    /// </summary>
    public IEnumerator Grow(Transform target, Vector2 height, float speed, Vector2 start, SpriteRenderer sprite, float alphaHeight, float startAlpha, bool destroySpriteAfter)
    {
        for (float t = 0; t <= 1 / speed; t += Time.deltaTime)
        {
            target.localScale = new Vector3(Mathf.Sin(t * speed * (Mathf.PI / 2)) * height.x + start.x, Mathf.Sin(t * speed * (Mathf.PI / 2)) * height.y + start.y);

            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Sin(t * speed * (Mathf.PI / 2) + Mathf.PI) * alphaHeight + startAlpha);

            yield return null;
        }

        // The sprite is either destroyed or has its alpha restored. In both cases the scale
        // returns to start, so the growth is temporary.
        if (destroySpriteAfter)
        {
            Destroy(sprite.gameObject);
        }
        else
        {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, startAlpha);
        }

        target.localScale = start;
    }

    public virtual void CallAttackAnimation(Transform target, bool recoil)
    {
        Vector3 direction = (target.transform.position - transform.position);
        // Dividing by the magnitude gives a unit vector, so the shake size depends only on
        // AttackShakeHeight.
        Vector3 normalized = direction / direction.magnitude;

        // With recoil the amplitude is negated, so the unit moves away from the target instead of
        // toward it.
        if (recoil)
        {
            StartCoroutine(Shake(1, -new Vector2((AttackShakeHeight * normalized.x), (AttackShakeHeight * normalized.y)), AttackShakeSpeed, transform.position));
        }
        else
        {
            StartCoroutine(Shake(1, new Vector2((AttackShakeHeight * normalized.x), (AttackShakeHeight * normalized.y)), AttackShakeSpeed, transform.position));
        }
    }

    public virtual void CallDefendAnimation(Transform attacker)
    {
        // Points from the attacker to this unit, so the defender is pushed away.
        Vector3 direction = transform.position - (attacker.transform.position);
        Vector3 normalized = direction / direction.magnitude;

        StartCoroutine(Shake(1, new Vector2((AttackShakeHeight * normalized.x), (AttackShakeHeight * normalized.y)), AttackShakeSpeed, transform.position));
    }

    public void CallShake(int times, Vector2 height, float speed, Vector2 start)
    {
        StartCoroutine(Shake(times, height, speed, start));
    }

    public void CallHit(int times, float speed, Vector2 start)
    {
        float roll = Random.Range(0.0f, 1.0f);
        // Takes the height from the min–max range, whichever of the two is larger.
        float shakeHeight =  HitShakeHeightMin < HitShakeHeightMax ? Random.Range(HitShakeHeightMin, HitShakeHeightMax) : Random.Range(HitShakeHeightMax, HitShakeHeightMin);

        //SELECTS UP OR DOWN ROTATION
        bool vertical = roll > 0.5f;

        StartCoroutine(HitAnimation(times, shakeHeight, speed, start, vertical));
    }

    /// <summary>
    /// Starts a jump and a wiggle together and does not wait for them; the coroutine itself ends
    /// after one frame.
    /// </summary>
    public IEnumerator RandomJump()
    {
        float height = Random.Range(AbilityJumpShakeHeightMin,AbilityJumpShakeHeightMax);
        CallJump(transform, 1, height, AbilityShakeSpeed);

        float degrees = Random.Range(MinWiggle, MaxWiggle);
        StartCoroutine(Wiggle(2, new Vector2(degrees, degrees), WiggleSpeed, Vector2.zero));
      
        yield return null;
    }

    public void CallRandomJump() { StartCoroutine(RandomJump()); }

    /// <summary>
    /// Dead units, with HitPoints at or below zero, do not jump.
    /// </summary>
    public void CallJump(Transform target, int times, float height, float speed)
    {
        if (Unit.HitPoints > 0)
        {
            StartCoroutine(Jump(target, times, height, speed));
        }
  
    }

    /// <summary>
    /// Idle means the unit is not rotating, not moving and not wiggling. Shake and Wiggle wait on
    /// this.
    /// </summary>
    public bool NotMoving()
    {
        return !MoveDirection.Rotating && !Unit.isMoving && !Wiggling;
    }

    public IEnumerator HitAnimation(int times, float height, float speed, Vector2 start, bool vertical)
    {
        // Marks the unit as moving for the whole tilt, so Shake and NotMoving waiters hold off
        // until it ends.
        Unit.isMoving = true;

        for (float t = 0; t <= times / speed; t += Time.deltaTime)
        {
            // Only one axis is tilted, and z is always 0. The angle follows the same half-cycle
            // sine as Shake.
            Vector3 rotation = vertical ? new Vector3((Mathf.Sin(t * Mathf.PI * speed) * height), 0) : new Vector3(0, Mathf.Sin(t * Mathf.PI * speed) * height);
            transform.eulerAngles = rotation;

            yield return null;
        }

        if (Unit.isMoving)
        {
            Unit.isMoving = false;
        }

        // Resets the whole rotation to zero, z included.
        transform.eulerAngles = Vector2.zero;
    }
}
