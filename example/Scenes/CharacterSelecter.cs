/*
 * Builds the character-select scene. It makes a selector object, and a canvas whose Menus supplies
 * the ButtonFunctions that Play calls. For each name in Cards it adds a card with a
 * CharacterSwitcher, which gets the locked image, unlocked image, unlock text, select button and
 * selected marker made here. Only the first card starts with its unlocked image shown and no
 * unlock text.
 */
using MalbersAnimations.Selector;
using UnityEngine;
using static Example.Scenes.Factory;

namespace Example.Scenes
{
    public partial class SceneBuilder
    {
        static readonly string[] Cards = { "The Gunslinger", "The Golden Gunslinger", "The Detective", "The Hustler", "The Mobster", "The Explorer" };

        /// <summary>
        /// CharacterSelecter: the six character cards (locked until CurrentDay 10/8/6/4/2 for cards
        /// 2-6) and the selector; Play starts the campaign.
        /// </summary>
        void CharacterSelecter()
        {
            SelectorUI selector = Obj("Selector").Add<SelectorUI>();
            GameObject canvas = new GameObject("Canvas", true);
            var menus = new Menus(canvas, null);
            Button("Play", canvas.transform, menus.Functions.ForceStartMain);
            for (int n = 1; n <= Cards.Length; n++)
            {
                GameObject card = Obj(Cards[n - 1], canvas.transform);
                CharacterSwitcher switcher = card.Add<CharacterSwitcher>();
                switcher.LockedHero = Image("LockedHero", card.transform, n > 1).gameObject;
                switcher.UnlockedHero = Image("UnlockedHero", card.transform, n == 1).gameObject;
                switcher.UnlockedHero.GetComponent<UnityEngine.UI.Image>().sprite = Sprite(Prefabs.Characters[n - 1]);
                // The day in the text is 14 - 2n, so card 2 reads 10 and card 6 reads 2. Card 1
                // would read 12, but its text is hidden on the next line.
                switcher.UnlockText = Text("UnlockText", card.transform, "第 " + (14 - 2 * n) + " 天解锁").gameObject;
                switcher.UnlockText.SetActive(n > 1);
                // Copies the loop counter. The for-loop variable n is shared by every iteration,
                // so a lambda capturing it would see 7 when clicked; character is fresh each time.
                int character = n;
                switcher.SelectButton = Button("SelectButton", switcher.UnlockedHero.transform, () => selector.Select(character)).gameObject;
                switcher.SelectedButton = Image("SelectedButton", card.transform, false).gameObject;
            }
        }
    }
}
