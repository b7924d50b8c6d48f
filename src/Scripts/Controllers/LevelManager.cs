/*
 * Loads the current level or its story scene, and saves progress to PlayerPrefs. Setup reads the
 * saved level number. It instantiates the story prefab if that level opens a chapter whose story
 * is still unseen, and the level prefab otherwise. The saved story index is advanced as soon as a
 * story is shown. Complete advances the level number and saves it together with the HUD values and
 * the weapon.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour {
    public const string keyLevelNumber = "level_number";
    public const string keyStoryIndex = "story_index";

    public int levelNumber;
    public List<GameObject> stories = new List<GameObject>();
    public List<GameObject> levels = new List<GameObject>();

    public void Setup () {
        levelNumber = LEVEL_NUMBER;
        GameObject story = GetStory(levelNumber);
        if (story == null) {
            // levels is indexed from level 1, so level 1 uses levels[0]. The saved number must lie
            // between 1 and levels.Count.
            Instantiate(levels[levelNumber - 1], levels[levelNumber - 1].transform.position, levels[levelNumber - 1].transform.rotation);
        } else {
            PlayerPrefs.SetInt(keyStoryIndex, PlayerPrefs.GetInt(keyStoryIndex, 0) + 1);
            Instantiate(story, story.transform.position, story.transform.rotation);
        }
    }

    public void Complete () {
        levelNumber++;

        // SAVE DATA
        Save();
        GameObject.Find("Canvas/HUDPanel/HP").GetComponent<HPManager>().Save();
        GameObject.Find("Canvas/HUDPanel/MP").GetComponent<MPManager>().Save();
        GameObject.Find("Canvas/HUDPanel/Coin").GetComponent<CoinManager>().Save();
        GameObject.Find("Canvas/HUDPanel/HPItemButton").GetComponent<HPItemController>().Save();
        GameObject.Find("Canvas/HUDPanel/MPItemButton").GetComponent<MPItemController>().Save();
        GameObject.FindGameObjectWithTag("Player").GetComponent<HeroController>().SaveWeapon();
    }

    /// <summary>
    /// Levels 1, 8, 15 and 22 open chapters with story indices 0 to 3; other levels have no story.
    /// </summary>
    private GameObject GetStory (int levelNum) {
        switch (levelNum) {
            case 1:
                return GetStoryByIndex(0);
            case 8:
                return GetStoryByIndex(1);
            case 15:
                return GetStoryByIndex(2);
            case 22:
                return GetStoryByIndex(3);
            default:
                return null;
        }
    }

    private GameObject GetStoryByIndex (int storyIndex) {
        // Only the next unseen story counts. With saved index 0, level 1 returns stories[0]; once
        // it is shown the index becomes 1, so level 1 then returns null and level 8 gets
        // stories[1].
        if (storyIndex == PlayerPrefs.GetInt(keyStoryIndex, 0)) {
            return stories[storyIndex];
        } else {
            return null;
        }
    }

    public bool HasStory (int levelNum) {
        return GetStory(levelNum) != null;
    }

    public void Save () {
        PlayerPrefs.SetInt(keyLevelNumber, levelNumber);
    }

    /// <summary>
    /// The getter reads the saved level, defaulting to 1. The setter changes only the in-memory
    /// field and does not save.
    /// </summary>
    public int LEVEL_NUMBER {
        get {
            return PlayerPrefs.GetInt(keyLevelNumber, 1);
        }
        set {
            levelNumber = value;
        }
    }
}
