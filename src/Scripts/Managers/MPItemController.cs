/*
 * Keeps a PlayerPrefs-backed count of MP items, shows it in the HUD, and spends one per button
 * click to raise MP and call the hero's PowerMp; Save must be called to persist the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class MPItemController : MonoBehaviour {
    public const string keyMPItem = "key_mp_item";
    private const int defaultMpItem = 1;
    private const int mpPerItem = 34;

    public GameObject mpQty;
    public Text mpQtyText;

    private MPManager mpManager;
    private HeroController heroController;
    private int mpItem;

    void Awake () {
        // A first run with no saved key starts with one item.
        mpItem = PlayerPrefs.GetInt(keyMPItem, defaultMpItem);
        mpManager = GameObject.Find("Canvas/HUDPanel/MP").GetComponent<MPManager>();
    }

    void Start () {
        RefreshMPItem();
        heroController = GameObject.FindGameObjectWithTag("Player").GetComponent<HeroController>();
    }

    public void Save () {
        PlayerPrefs.SetInt(keyMPItem, mpItem);
    }

    private void RefreshMPItem () {
        mpQtyText.text = mpItem.ToString();
        mpQty.SetActive(mpItem > 0);
    }

    public void OnClickMPItemButton () {
        if (MPItem > 0) {
            MPItem--;
            // MPManager clamps the sum, so 80 MP plus 34 gives 100 and the rest is lost.
            mpManager.MP += mpPerItem;
            heroController.PowerMp();
        }
    }

    public int MPItem {
        get { return mpItem; }
        set {
            mpItem = value;
            RefreshMPItem();
        }
    }
}
