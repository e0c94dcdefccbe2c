/*
 * Swaps each given Image to its sprite for the current language, caching all sprites under
 * Resources/NeedChange by name on first use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageHelper
{
    private static Dictionary<string, Sprite> allNeed;

    public static void ChangeLanguage(params Image[] all) {
        if (allNeed == null) {
            Sprite[] allSprites = Resources.LoadAll<Sprite>("NeedChange");
            allNeed = new Dictionary<string, Sprite>();
            for (int i = 0; i < allSprites.Length; i++) {
                allNeed[allSprites[i].name] = allSprites[i];
            }
        }
        string suffix = Game.instance.GetData().language == "English" ? "EN" : "CN";
        for (int i = 0; i < all.Length; i++) {
            string str = all[i].sprite.name;
            // The last two characters are replaced, e.g. "TitleCN" in English becomes "TitleEN";
            // any language but English maps to CN, and a missing name throws KeyNotFoundException.
            all[i].sprite = allNeed[str.Substring(0, str.Length - 2) + suffix];
        }

    }
}
