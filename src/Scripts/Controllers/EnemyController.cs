/*
 * Patrols an enemy between two x bounds fixed at Start, takes damage and knockback from hero
 * attacks, and strikes the hero on collision. Update flips direction at a bound and moves speed
 * units per second. A portal contact flips direction once, until ExitPortal clears the flag.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
    public int hp = 100;
    public int attackRate = 10;
    public GameObject attack;
    public float range1X = 1.5f;
    public float range2X = -1.5f;

    private float pos1X;
    private float pos2X;
    private bool isToRight;
    private bool isInPortal;
    private float speed = 1;
    private float pushX = 0.1f;

    void Start () {
        // The bounds come from the start position: an enemy starting at x 4 turns at 5.5 and 2.5.
        pos1X = transform.position.x + range1X;
        pos2X = transform.position.x + range2X;
    }

    void Update () {
        if (pos1X <= transform.position.x) {
            isToRight = false;
        } else if (pos2X >= transform.position.x) {
            isToRight = true;
        }
        Move((isToRight ? speed : -speed) * Time.deltaTime);
    }

    private void Move (float x) {
        transform.position = new Vector3(transform.position.x + x, transform.position.y, transform.position.z);
    }

    // The attacker is a weapon, the boot or a magic; its parent is the hero.
    public void UnderAttack (GameObject attacker, int attackRate) {
        hp -= attackRate;
        // The push is away from the hero: 0.1 to the left when the hero stands to the right.
        Move(attacker.transform.parent.position.x > transform.position.x ? -pushX : pushX);
        if (hp <= 0) {
            Destroy(gameObject);
        }
    }

    public void CollidePortal (GameObject portal) {
        if (!isInPortal) {
            isInPortal = true;
            isToRight = !isToRight;
        }
    }

    public void ExitPortal () {
        isInPortal = false;
    }

    void OnCollisionEnter2D (Collision2D coll) {
        if (coll.gameObject.tag == "Player") {
            coll.gameObject.GetComponent<HeroController>().UnderAttack(attack, attackRate);
        }
    }
}
