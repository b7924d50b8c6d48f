/*
 * Scales targetObject uniformly so its width matches the parent canvas, e.g. 1080 over 720 gives
 * 1.5 on x and y.
 */
using UnityEngine;

public class PanelScaler : MonoBehaviour {
    public RectTransform parentCanvas;
    public RectTransform targetObject;

    private float scaleSize = 1f;

    void Start () {
        scaleSize = parentCanvas.sizeDelta.x / targetObject.sizeDelta.x;
        targetObject.transform.localScale = new Vector3(scaleSize, scaleSize, 1f);
    }
}
