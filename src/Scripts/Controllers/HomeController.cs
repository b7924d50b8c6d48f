/*
 * Runs the home screen. The continue button shows only when the saved level is past 1. Start wipes
 * every saved progress key before starting, while continue starts the game with saved data kept.
 */
using UnityEngine;

public class HomeController : MonoBehaviour {
    public GameObject startGameButton;
    public GameObject continueButton;

    private LevelManager levelManager;

    void Awake () {
        levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
    }

    void OnEnable () {
        // LEVEL_NUMBER returns 1 when nothing is saved, so a fresh install or a wiped save hides
        // continue.
        continueButton.SetActive(levelManager.LEVEL_NUMBER > 1);
    }

    public void OnClickStartGameButton () {
        // Reset all values
        PlayerPrefs.DeleteKey("level_number");
        PlayerPrefs.DeleteKey("story_index");
        PlayerPrefs.DeleteKey("weapon");
        PlayerPrefs.DeleteKey("key_coin");
        PlayerPrefs.DeleteKey("key_hp");
        PlayerPrefs.DeleteKey("key_mp");
        PlayerPrefs.DeleteKey("key_hp_item");
        PlayerPrefs.DeleteKey("key_mp_item");
        GameManager.instance.StartGame();
    }

    public void OnClickContinueButton () {
        GameManager.instance.StartGame();
    }
}
