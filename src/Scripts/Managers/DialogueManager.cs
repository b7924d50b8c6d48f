/*
 * Shows the dialogue line at a given index in the panel and keeps a callback, which runs each time
 * the close button hides the panel. instance holds the most recently awoken manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour {
    public static DialogueManager instance = null;

    public GameObject dialoguePanel;
    public Text dialogueText;
    public List<string> dialogues = new List<string>();

    private Action onClose;

    void Awake () {
        instance = this;
    }

    public void ShowDialogue (int index, Action callback) {
        onClose = callback;
        dialogueText.text = dialogues[index];
        dialoguePanel.SetActive(true);
    }

    public void OnClickCloseButton () {
        dialoguePanel.SetActive(false);
        if (onClose != null) {
            onClose();
        }
    }
}
