/*
 * Credits coins after a purchase: each of the three coin-pack product IDs adds its pack size to
 * the CoinManager, an unknown ID adds nothing, and the total is saved in every case.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {
    public CoinManager coinManager;
    public int coinPack1 = 100;
    public int coinPack2 = 500;
    public int coinPack3 = 1200;

    public void OnPurchaseSuccess (string productId) {
        if (productId == Purchaser.productIDCoinPack1) {
            coinManager.Coin += coinPack1;
        } else if (productId == Purchaser.productIDCoinPack2) {
            coinManager.Coin += coinPack2;
        } else if (productId == Purchaser.productIDCoinPack3) {
            coinManager.Coin += coinPack3;
        }
        coinManager.Save();
    }
}
