/*
 * Passes this portal object to the EnemyController or HeroController of whatever Enemy- or
 * Player-tagged object enters its 2D trigger.
 */
using UnityEngine;

public class PortalController : MonoBehaviour {
    void OnTriggerEnter2D (Collider2D other) {
        if (other.gameObject.tag == "Enemy") {
            other.gameObject.GetComponent<EnemyController>().CollidePortal(gameObject);
        }

        if (other.gameObject.tag == "Player") {
            other.gameObject.GetComponent<HeroController>().CollidePortal(gameObject);
        }
    }

    /// <summary>
    /// Only enemies are told on exit; the player gets no matching call.
    /// </summary>
    void OnTriggerExit2D (Collider2D other) {
        if (other.gameObject.tag == "Enemy") {
            other.gameObject.GetComponent<EnemyController>().ExitPortal();
        }
    }
}
