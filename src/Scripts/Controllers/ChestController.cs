/*
 * The first Open gives the chest's weapon number to the Player-tagged hero's HeroController; later
 * calls do nothing.
 */
using UnityEngine;

public class ChestController : MonoBehaviour {
    public int weapon;

    private bool isOpened;

    public void Open () {
        if (!isOpened) {
            isOpened = true;
            GameObject.FindGameObjectWithTag("Player").GetComponent<HeroController>().Weapon = weapon;
        }
    }
}
