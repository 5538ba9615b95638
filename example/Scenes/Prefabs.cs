/*
 * Creates each template object once through Host.CreatePrefab and keeps it in a field for the
 * scene builders to copy. The constructor builds the shared effects first, the jump particles, gun
 * smoke and projectile, because Body hands those same objects to every unit animator. Then it
 * builds the cell, one hero per Characters entry, four enemy kinds, obstacles, decorations, items,
 * the exit, the upgrade tile, the barrel, the shield and the heart. Hero and Enemy both go through
 * Body for the child layout and animation settings they share.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.Scenes.Factory;

namespace Example.Scenes
{
    /// <summary>
    /// The templates (prefabs) every scene wires into its inspector fields. Made once per Driver,
    /// outside any scene, with blank art.
    /// </summary>
    public class Prefabs
    {
        /// <summary>
        /// Order matches Cards in the character selecter: card n uses the sprite Characters[n-1].
        /// </summary>
        public static readonly string[] Characters = { "Gunslinger", "GoldenGunslinger", "Detective", "Hustler", "Mobster", "Explorer" };

        public readonly GameObject Cell, Exit, UpgradeTile, Barrel, Shield, Heart;
        public readonly List<GameObject> Heroes = new List<GameObject>();
        public readonly List<GameObject> Enemies = new List<GameObject>();
        public readonly List<GameObject> Obstacles = new List<GameObject>();
        public readonly List<GameObject> Decorations = new List<GameObject>();
        public readonly List<GameObject> Items = new List<GameObject>();
        readonly GameObject _projectile, _gunSmoke;
        /// <summary>
        /// Six of each jump effect, copied one by one into the numbered fields in Body.
        /// </summary>
        readonly GameObject[] _bigJump = new GameObject[6], _smallJump = new GameObject[6];

        public Prefabs()
        {
            for (int i = 0; i < 6; i++)
            {
                // Each is a prefab with only a ParticleSystem.
                _bigJump[i] = Particles("BigJump" + i);
                _smallJump[i] = Particles("SmallJump" + i);
            }
            _gunSmoke = Particles("GunSmoke");
            _projectile = Host.CreatePrefab("Projectile");
            _projectile.tag = "Bullet";
            _projectile.Add<Rigidbody>();
            _projectile.Add<BoxCollider>();
            _projectile.Add<Bullet>();

            Cell = Host.CreatePrefab("Square");
            // The cell prefab gets a movement cost of 3 and one color per highlight state.
            MySquare square = Cell.Add<MySquare>();
            square.MovementCost = 3;
            square.Normal = Color.white;
            square.Reachable = new Color(0.5f, 1f, 0.5f);
            square.NotReachable = new Color(0.6f, 0.6f, 0.6f);
            square.AttackPath = new Color(1f, 0.8f, 0.4f);
            square.AttackablePath = new Color(1f, 0.3f, 0.3f);
            square.Highlighted = new Color(0.6f, 0.8f, 1f);
            Cell.Add<SpriteRenderer>().sprite = Sprite("Square");
            Cell.Add<BoxCollider>();

            foreach (string character in Characters) Heroes.Add(Hero(character));
            // Four enemy kinds with attack ranges 2, 2, 1 and 3.
            Enemies.Add(Enemy<EnemyRange>("YellowSoldier", 2));
            Enemies.Add(Enemy<BlueEnemy>("BlueSoldier", 2));
            Enemies.Add(Enemy<OrangeEnemy>("OrangeSoldier", 1));
            Enemies.Add(Enemy<RedEnemy>("RedSoldier", 3));
            // Index 0 is YellowSoldier, the first added, so reordering the adds changes which
            // prefab gets the variation.
            Enemies[0].GetComponent<EnemyRange>().variation = 30;

            // Placed writes SpawnAmount by reflection: 2 rocks, 1 tree, 2 grass, 1 flowers.
            Obstacles.Add(Placed<Obstacle>("Rock", 2).gameObject);
            Obstacles.Add(Placed<Obstacle>("Tree", 1).gameObject);
            Decorations.Add(Placed<Decoration>("Grass", 2).gameObject);
            Decorations.Add(Placed<Decoration>("Flowers", 1).gameObject);
            Items.Add(Item("Medkit", global::Item.Items.Medkit));
            Items.Add(Item("Shoes", global::Item.Items.Shoes));
            Items.Add(Item("Bullet", global::Item.Items.Bullet));

            Exit = Host.CreatePrefab("Exit");
            Exit.Add<SpriteRenderer>().sprite = Sprite("Exit");
            Exit.Add<highlightExit>();

            UpgradeTile = Host.CreatePrefab("UpgradeTile");
            // Unused starts active and Used inactive, so the tile starts showing the unused
            // sprite.
            Obj("Unused", UpgradeTile.transform).Add<SpriteRenderer>().sprite = Sprite("UpgradeTile");
            Obj("Used", UpgradeTile.transform, false).Add<SpriteRenderer>().sprite = Sprite("UpgradeTileUsed");

            // The poof is only reachable through the barrel's ExplosionPoof field.
            GameObject poof = Host.CreatePrefab("ExplosionPoof");
            poof.Add<SpriteRenderer>().sprite = Sprite("ExplosionPoof");
            Barrel = Host.CreatePrefab("Barrel");
            Barrel.Add<SpriteRenderer>().sprite = Sprite("Barrel");
            Obj("Shadow", Barrel.transform).Add<SpriteRenderer>().sprite = Sprite("Shadow");
            ExplosiveBarrel barrel = Barrel.Add<ExplosiveBarrel>();
            barrel.Radius = 1;
            barrel.ExplosionPoof = poof;

            Shield = Host.CreatePrefab("Shield");
            Obj("ShieldBase", Shield.transform);

            Heart = Host.CreatePrefab("Heart");
            Heart.Add<Image>();
            // The full and depleted sprites go into private fields by name.
            Heart heart = Heart.Add<Heart>();
            Host.Set(heart, "_full", Sprite("HeartFull"));
            Host.Set(heart, "_depleted", Sprite("HeartEmpty"));
        }

        static GameObject Particles(string name)
        {
            GameObject go = Host.CreatePrefab(name);
            go.Add<ParticleSystem>();
            return go;
        }

        /// <summary>The hero: named Lumberman, told apart by the sprite of its character.</summary>
        GameObject Hero(string character)
        {
            // All six heroes share this object name, which the game scene's camera targets.
            GameObject root = Host.CreatePrefab("Lumberman");
            MyHero hero = root.Add<MyHero>();
            HeroAnimator animator = root.Add<HeroAnimator>();
            root.Add<SpriteRenderer>().sprite = Sprite(character);
            // Body returns Model, which gets the hero's MeshCollider and the animator's Rigidbody.
            GameObject model = Body(root, animator, "Move", "Jump", "Range", "Heal");
            model.Add<MeshCollider>();
            animator.ModelRigid = model.Add<Rigidbody>();
            // Find succeeds only because Body has already made Shadow under root. Called before
            // Body, it would return null and the .gameObject access would throw.
            animator.shadow = root.transform.Find("Shadow").gameObject;
            Obj("Collider", root.transform).Add<BoxCollider>();
            hero.Model = model;
            hero.PlayerNumber = 0;
            // 3 hit points out of 3, attack range 2, for every character.
            hero.HitPoints = 3;
            hero.TotalHitPoints = 3;
            hero.AttackRange = 2;
            hero.AttackFactor = 1;
            hero.ButtonScaler = new Vector2(0.2f, 0.2f);
            return root;
        }

        /// <summary>A shielded soldier: 2 hit points, the shield breaks on the first hit and stuns it.</summary>
        GameObject Enemy<T>(string name, int attackRange) where T : Enemy
        {
            GameObject root = Host.CreatePrefab(name);
            T enemy = root.Add<T>();
            EnemyAnimator animator = root.Add<EnemyAnimator>();
            GameObject model = Body(root, animator, "Black", "Stunned", "Normal");
            Obj("ShieldBase", Obj("Shield", model.transform).transform);
            // Player 1 matches the AiPlayer created in the game scene.
            enemy.PlayerNumber = 1;
            enemy.HitPoints = 2;
            enemy.AttackRange = attackRange;
            enemy.AttackFactor = 1;
            enemy.StunDuration = 1;
            animator.StunShakeTimes = 1;
            animator.StunShakeSpeed = 4;
            animator.StunShakeHeight = new Vector2(0.02f, 0.02f);
            animator.StunJumpTimes = 1;
            animator.StunJumpSpeed = 4;
            animator.StunJumpHeight = 10;
            return root;
        }

        /// <summary>
        /// What heroes and soldiers share: Base/Model with the state children, the gun points, the
        /// shadow, the trigger, a sound source and the animation settings (all well under a second).
        /// </summary>
        GameObject Body(GameObject root, UnitAnimator animator, params string[] states)
        {
            // The sound source goes on root, and Base/Model/States are nested below it.
            root.Add<AudioSource>();
            GameObject body = Obj("Base", root.transform);
            GameObject model = Obj("Model", body.transform);
            model.Add<SpriteRenderer>();
            GameObject stateParent = Obj("States", model.transform);
            // The state children are named as passed: Move, Jump, Range, Heal for heroes; Black,
            // Stunned, Normal for soldiers.
            foreach (string state in states) Obj(state, stateParent.transform);
            Obj("Shadow", root.transform).Add<SpriteRenderer>().sprite = Sprite("Shadow");
            GameObject trigger = Obj("Trigger", root.transform);
            trigger.Add<BoxCollider>();

            animator.Base = body;
            animator.MoveDirection = model.Add<WalkDirection>();
            animator.MoveDirection.RotationSpeed = 5;
            animator.modelRotation = model;
            animator.GunPos = Obj("GunPos", model.transform).transform;
            animator.bulletPosition = Obj("BulletPos", model.transform);
            // The muzzle starts inactive; the gun and bullet points start active.
            animator.muzzle = Obj("Muzzle", model.transform, false);
            animator.Trigger = trigger;
            // Every unit animator gets the same gun smoke and projectile objects built in the
            // constructor.
            animator.GunSmoke = _gunSmoke;
            animator.bullet = _projectile;
            // The arrays are copied index by index into the animator's numbered fields, 0 to 5.
            animator.BigJumpPrefab0 = _bigJump[0]; animator.BigJumpPrefab1 = _bigJump[1]; animator.BigJumpPrefab2 = _bigJump[2];
            animator.BigJumpPrefab3 = _bigJump[3]; animator.BigJumpPrefab4 = _bigJump[4]; animator.BigJumpPrefab5 = _bigJump[5];
            animator.SmallJumpPrefab0 = _smallJump[0]; animator.SmallJumpPrefab1 = _smallJump[1]; animator.SmallJumpPrefab2 = _smallJump[2];
            animator.SmallJumpPrefab3 = _smallJump[3]; animator.SmallJumpPrefab4 = _smallJump[4]; animator.SmallJumpPrefab5 = _smallJump[5];
            animator.MovementSpeed = 1.5f;
            animator.SmallJumpHeightMin = 5;
            animator.SmallJumpHeightMax = 10;
            animator.BigJumpHeight = 30;
            animator.AbilityShakeSpeed = 4;
            animator.AbilityJumpShakeHeightMin = 2;
            animator.AbilityJumpShakeHeightMax = 8;
            animator.AttackShakeSpeed = 4;
            animator.AttackShakeHeight = 0.05f;
            animator.HitShakeHeightMin = 5;
            animator.HitShakeHeightMax = 15;
            animator.WiggleSpeed = 4;
            animator.MinWiggle = 5;
            animator.MaxWiggle = 15;
            return model;
        }

        static T Placed<T>(string name, int spawnAmount) where T : MonoBehaviour
        {
            GameObject go = Host.CreatePrefab(name);
            go.Add<SpriteRenderer>().sprite = Sprite(name);
            T placed = go.Add<T>();
            // Reflection is used because T is only known to be a MonoBehaviour. If T has no public
            // field named SpawnAmount, GetField returns null and the SetValue call throws.
            typeof(T).GetField("SpawnAmount").SetValue(placed, spawnAmount);
            return placed;
        }

        static GameObject Item(string name, Item.Items kind)
        {
            GameObject go = Host.CreatePrefab(name);
            Item item = go.Add<Item>();
            item.Name = kind;
            // Every item kind gets spawn amount 2 and rate 1.
            item.SpawnAmount = 2;
            item.SpawnRate = 1;
            go.Add<Rigidbody>();
            go.Add<BoxCollider>();
            go.Add<SpriteRenderer>().sprite = Sprite(name);
            return go;
        }
    }
}
