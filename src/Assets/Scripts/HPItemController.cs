/*
 * Keeps a count of healing items and shows it on a HUD badge. The count is read from PlayerPrefs,
 * with one item if nothing is saved. Each button press spends one item, adds 40 HP through the HUD
 * HP manager and plays the hero's heal effect. The new count is only stored when Save is called.
 */
using UnityEngine;

using UnityEngine.UI;
public class HPItemController : MonoBehaviour {

    public const string keyHPItem = "key_hp_item";
    private const int defaultHpItem = 1;

    private const int hpPerItem = 40;
    public GameObject hpQty;
    public Text hpQtyText;

    HPManager hpManager;
    int hpItem = 0;
    HeroController heroController;
    /// <summary>
    /// Awake and Start split the lookups: the count and the HP manager are set before any Start
    /// runs, and the hero is found in Start.
    /// </summary>
    void Awake () {
        hpItem = PlayerPrefs.GetInt(keyHPItem, defaultHpItem);
        hpManager = GameObject.Find("Canvas/HUDPanel/HP").GetComponent<HPManager>();
    }

    // 게임 오브젝트가 살아나서 스크립트가 실행될 준비가 완료됨  
	void Start () {
        RefreshHPItem();
        heroController = GameObject.FindGameObjectWithTag("Player").GetComponent<HeroController>();
    }


    public void Save()
    {
        PlayerPrefs.SetInt(keyHPItem, hpItem);
    }

    private void RefreshHPItem()
    {
        hpQtyText.text = hpItem.ToString();
        hpQty.SetActive(hpItem > 0);
    }

    public void OnClickHPItemButton()
    {
        if (HPItem > 0)
        {
            HPItem--;
            // The HP setter caps the total at 100, so using an item at 80 HP gives 100, not 120.
            hpManager.HP += hpPerItem;
            heroController.PowerHp();
        }
    }


    public int HPItem
    {

        get
        {
            return hpItem;
        }

        set
        {
            // Every change goes through RefreshHPItem, so the badge text and visibility follow the
            // count. The badge is hidden at 0.
            hpItem = value;
            RefreshHPItem();
        }
    }
}
