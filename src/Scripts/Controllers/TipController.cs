/*
 * Shows a one-time tutorial dialogue when the player enters this trigger. tipName picks the
 * dialogue index: tip11 gives 0, tip12 gives 1, tip21 gives 2 and tip81 gives 4. isShowed blocks
 * repeats for this object, and an unknown name shows nothing and stays armed.
 */
using UnityEngine;

public class TipController : MonoBehaviour {
    public string tipName;

    private bool isShowed;

    void OnTriggerEnter2D (Collider2D other) {
        if (other.gameObject.tag == "Player" && !isShowed) {
            switch (tipName) {
                case "tip11":
                    DialogueManager.instance.ShowDialogue(0, null);
                    isShowed = true;
                    break;
                case "tip12":
                    DialogueManager.instance.ShowDialogue(1, null);
                    isShowed = true;
                    break;
                case "tip21":
                    DialogueManager.instance.ShowDialogue(2, null);
                    isShowed = true;
                    break;
                case "tip81":
                    DialogueManager.instance.ShowDialogue(4, null);
                    isShowed = true;
                    break;
                default:
                    break;
            }
        }
    }
}
