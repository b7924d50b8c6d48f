/*
 * Holds the coin count: Awake loads it from PlayerPrefs (0 if absent), Start and every set of Coin
 * redraw coinText, and only Save writes it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinManager : MonoBehaviour {
    public const string keyCoin = "key_coin";

    public Text coinText;

    private int coin;

    void Awake () {
        coin = PlayerPrefs.GetInt(keyCoin, 0);
    }

    void Start () {
        RefreshCoin();
    }

    private void RefreshCoin () {
        coinText.text = coin.ToString();
    }

    public int Coin {
        get { return coin; }
        set {
            coin = value;
            RefreshCoin();
        }
    }

    public void Save () {
        PlayerPrefs.SetInt(keyCoin, coin);
    }
}
