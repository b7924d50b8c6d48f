/*
 * Sets up the scene shown for an unfinished level. Start shifts the camera to cameraX and shows
 * the coming-soon panel. ShowDialogue plays dialogue 3, whose callback triggers the Sleep
 * animation and shows the panel again.
 */
using UnityEngine;

public class LevelComingSoonController : MonoBehaviour {
    public int levelNumber;
    public float cameraX;

    private Animator comingSoonAnimator;

    void Awake () {
        comingSoonAnimator = GetComponent<Animator>();
    }

    void Start () {
        Camera.main.transform.position = new Vector3(cameraX, Camera.main.transform.position.y, Camera.main.transform.position.z);
        GameManager.instance.PanelMngr.ShowComingSoonPanel();
    }

    public void ShowDialogue () {
        DialogueManager.instance.ShowDialogue(3, Sleep);
    }

    public void Sleep () {
        comingSoonAnimator.SetTrigger("Sleep");
        GameManager.instance.PanelMngr.ShowComingSoonPanel();
    }
}
