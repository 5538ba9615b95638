using UnityEngine;
using static Example.Scenes.Factory;

namespace Example.Scenes
{
    public partial class SceneBuilder
    {
        static readonly string[] StepHints = { "Step1", "Step2c", "Step4", "Step8", "Step10", "Step13", "Step15", "Step16" };

        /// <summary>
        /// The tutorial's panels and hints, and the pieces each step points at. The hero starts at
        /// (3,0) with no charges and the exit waits at (3,6) in every part. There are no obstacles:
        /// without them the enemies' AI only counts down stuns, so every piece stays where the steps
        /// expect it.
        /// Tutorial  (steps 1-3): move to (3,1); click the enemy at (3,3), the hero, then (3,2) to
        ///   hit it (1 hit point, it dies); jump to the exit.
        /// Tutorial1 (steps 4-7): Shoes at (3,1); click the red soldier at (0,1); jump to (1,1) next
        ///   to it; the exit.
        /// Tutorial2 (steps 8-12): the hero is hurt (2 of 3); Medkit at (4,0), heal; Bullet at (4,1);
        ///   shoot (2,3) through the soldier at (3,2); the exit.
        /// Tutorial3 (steps 13-17): Bullet at (3,1); shoot the barrel at (3,3), which stuns the three
        ///   soldiers around it; walk to (3,2), then (3,3) to hit the one at (3,4); the exit.
        /// </summary>
        void Tutorial(string scene, CellGrid grid, Transform canvas, Transform units, Transform items)
        {
            TutorialManager manager = Obj("TutorialManager").Add<TutorialManager>();
            manager.StartDelay = manager.TopTextFade = manager.TextDelay = manager.BottomTextFade = manager.PulseDelay = 0.2f;
            manager.Step = 1;
            manager.Scene = 1;
            Text("TutorialText", canvas, "", 0);
            Text("TutorialText2", canvas, "", 0);
            Image("TopImage", canvas, true, 0);
            foreach (string hint in StepHints) Image(hint, canvas);
            Obj("Instructions").Add<InstructionManager>();
            Image("MoveArrow", canvas, true, 0).gameObject.Add<MoveArrow>();

            int index = 0;
            GameObject Place(GameObject prefab, int x, int y, Transform parent)
            {
                GameObject go = Object.Instantiate(prefab, parent);
                go.name = prefab.name;
                go.transform.position = new Vector3(x * grid.widthCell, y * grid.heightCell, 0);
                return go;
            }
            void Soldier(int type, int x, int y, int hitPoints = 2)
            {
                Enemy enemy = Place(P.Enemies[type], x, y, units).GetComponent<Enemy>();
                enemy.HitPoints = hitPoints;
                enemy.Index = index++;
            }
            const int Yellow = 0, Blue = 1, Orange = 2, Red = 3;
            MyHero hero = Place(P.Heroes[0], 3, 0, units).GetComponent<MyHero>();
            Place(P.Exit, 3, 6, null);
            switch (scene)
            {
                case "Tutorial":
                    Soldier(Orange, 3, 3, 1);
                    break;
                case "Tutorial1":
                    Place(P.Items[1], 3, 1, items);
                    Soldier(Red, 0, 1);
                    break;
                case "Tutorial2":
                    hero.HitPoints = 2;
                    Place(P.Items[0], 4, 0, items);
                    Place(P.Items[2], 4, 1, items);
                    Soldier(Blue, 3, 2);
                    Soldier(Yellow, 2, 3);
                    break;
                case "Tutorial3":
                    Place(P.Items[2], 3, 1, items);
                    Place(P.Barrel, 3, 3, null);
                    Soldier(Blue, 2, 4);
                    Soldier(Orange, 3, 4);
                    Soldier(Red, 4, 4);
                    break;
            }
        }
    }
}
