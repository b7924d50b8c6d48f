/*
 * Holds the hero's HP and draws it as a bar. The value is read from PlayerPrefs with a floor of
 * 20, and the bar is a fraction of its width as set in the scene.
 */
using UnityEngine;

public class HPManager : MonoBehaviour
{

    public const string keyHP = "key_hp";
    public const int maxHP = 100;

    public const int levelMinHP = 20;

    public RectTransform hpProgress;
    float maxWidth;
    int hp;

    void Awake()
    {
        // The starting width of the bar is taken as the width for full HP.
        maxWidth = hpProgress.sizeDelta.x;
        hp = PlayerPrefs.GetInt(keyHP, maxHP);

        if (hp < levelMinHP)
        {
            hp = levelMinHP;
        }
    }

    // Use this for initialization
    void Start()
    {
        RefreshHPProgress();
    }

    private void RefreshHPProgress()
    {
        // Width grows in a straight line with HP: at 40 HP with a 200-unit bar, the width becomes
        // 80.
        hpProgress.sizeDelta = new Vector2(hp / (float)maxHP * maxWidth, hpProgress.sizeDelta.y);
    }


    public int HP
    {
        get
        {
            return hp;
        }

        set
        {
            // Clamps to the range 0 to 100, so damage code can check for HP <= 0 knowing the value
            // stops at 0.
            hp = value > maxHP ? maxHP : (value < 0 ? 0 : value);
            RefreshHPProgress();
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt(keyHP, hp);
    }
}
