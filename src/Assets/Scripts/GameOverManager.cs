/*
 * Button handlers on the game over screen that pass through to GameManager's Restart or Replay.
 */
using UnityEngine;

public class GameOverManager : MonoBehaviour {
    public void OnClickHomeButton() {
        GameManager.instance.Restart();
    }

    public void OnClickReplayButton() {
        GameManager.instance.Replay();
    }
}
