/*
 * Prepares a playable level. Awake places the camera at cameraX and spawns the hero at
 * heroPositionX, 0.7 units below the camera's height, before Start shows a "Level N" welcome text.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {
    public int levelNumber;
    public float heroPositionX;
    public float cameraX;

    public GameObject heroPrefab;

    private float heroPositionY;

    void Awake () {
        Camera.main.transform.position = new Vector3(cameraX, Camera.main.transform.position.y, Camera.main.transform.position.z);
        // Example: a camera at y 0 puts the hero at y -0.7.
        heroPositionY = Camera.main.transform.position.y - 0.7f;

        // INIT HERO POSITION
        Transform hero = Instantiate(heroPrefab, heroPrefab.transform.position, heroPrefab.transform.rotation).transform;
        hero.position = new Vector2(heroPositionX, heroPositionY);
    }

    void Start () {
        GameManager.instance.PanelMngr.ShowWelcomeText("Level " + levelNumber);
    }
}
