/*
 * Moves the camera to cameraX for a story scene and, when the animation calls AnimationOnComplete,
 * asks GameManager to replay.
 */
using UnityEngine;

public class StoryController : MonoBehaviour {
    public float cameraX;

    void Start () {
        Camera.main.transform.position = new Vector3(cameraX, Camera.main.transform.position.y, Camera.main.transform.position.z);
    }

    public void AnimationOnComplete () {
        GameManager.instance.Replay();
    }
}
