/*
 * Holds MP clamped to 0–100, loaded from PlayerPrefs in Awake and stored only by Save, and mirrors
 * it on a HUD bar and three marks.
 */
using UnityEngine;

public class MPManager : MonoBehaviour {
    public const string keyMP = "key_mp";
    public const int maxMP = 100;

    public RectTransform mpProgress;
    public GameObject mark1;
    public GameObject mark2;
    public GameObject mark3;

    private float maxWidth;
    private int mp;

    void Awake () {
        // Read before the first refresh, so the width set in the scene counts as the full-bar
        // width.
        maxWidth = mpProgress.sizeDelta.x;
        mp = PlayerPrefs.GetInt(keyMP);
    }

    void Start () {
        RefreshMPProgress();
    }

    private void RefreshMPProgress () {
        // Width scales linearly: 50 MP on a 200-unit bar gives 100 units.
        mpProgress.sizeDelta = new Vector2((mp / (float)maxMP) * maxWidth, mpProgress.sizeDelta.y);
        mark1.SetActive(mp >= 33);
        mark2.SetActive(mp >= 66);
        mark3.SetActive(mp == maxMP);
    }

    public int MP {
        get { return mp; }
        set {
            // MIN - MAX
            mp = value > maxMP ? maxMP : (value < 0 ? 0 : value);
            RefreshMPProgress();
        }
    }

    public void Save () {
        PlayerPrefs.SetInt(keyMP, mp);
    }

    public int GetMaxMP () {
        return maxMP;
    }
}
