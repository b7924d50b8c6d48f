/*
 * Thrusts a weapon sprite out along local x and back, then deactivates it. Each enable resets it
 * to x 0 with the sprite hidden. It then moves at speed units per second, shows itself past 0.3,
 * turns back past range, and deactivates on the return once below 0.3. Hitting an enemy deals
 * attackRate damage and starts the return, and portals or walls also turn it back.
 */
using UnityEngine;

public class Weapon3Controller : MonoBehaviour {

    private int attackRate = 40;
    private bool isPush = true;
    private int speed = 7;
    private float range = 2.4f;

    void Update () {
        if (isPush) {
            if (transform.localPosition.x > 0.3f && !GetComponent<SpriteRenderer>().enabled) {
                GetComponent<SpriteRenderer>().enabled = true;
            }

            transform.localPosition = new Vector2(transform.localPosition.x + Time.deltaTime * speed, transform.localPosition.y);

            if (transform.localPosition.x > range) {
                isPush = false;
            }
        } else {
            // At 7 units per second, a full trip out to 2.4 and back below 0.3 takes roughly 0.65
            // seconds.
            if (transform.localPosition.x < 0.3f) {
                Disable();
            } else {
                transform.localPosition = new Vector2(transform.localPosition.x - Time.deltaTime * speed, transform.localPosition.y);
            }
        }
    }

    void OnEnable () {
        isPush = true;
        // Reset position
        transform.localPosition = new Vector3(0f, transform.localPosition.y, transform.localPosition.z);
        GetComponent<SpriteRenderer>().enabled = false;
    }

    void Disable () {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D (Collider2D other) {
        if (other.gameObject.tag == "Enemy") {
            isPush = false;
            other.gameObject.GetComponent<EnemyController>().UnderAttack(gameObject, attackRate);
        }

        if (other.gameObject.tag == "Portal" || other.gameObject.tag == "Wall") {
            isPush = false;
        }
    }
}
