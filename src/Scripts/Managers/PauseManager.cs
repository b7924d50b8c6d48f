/*
 * Freezes game time while the pause panel is active. Both buttons restore time scale 1 before
 * resuming or restarting.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseManager : MonoBehaviour {
    void OnEnable () {
        Time.timeScale = 0f;
    }
    
    public void OnClickHomeButton () {
        Time.timeScale = 1f;
        GameManager.instance.Restart();
    }

    public void OnClickResumeButton () {
        Time.timeScale = 1f;
        gameObject.SetActive(false);
        GameManager.instance.Resume();
    }
}
