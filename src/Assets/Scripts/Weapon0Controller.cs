/*
 * A melee hit that stays visible for 0.14 seconds each time it is enabled and deals 10 damage to
 * enemies inside its trigger.
 */
using UnityEngine;

public class Weapon0Controller : MonoBehaviour {
    private int attackRate = 10;

    // Use this for initialization
    void Start () {
		
	}
	


	void OnEnable()
	{
		GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<SpriteRenderer>().enabled = true;
		// Each enable schedules its own hide, so the object can be enabled again for every attack.
		Invoke("Disable",0.14f);
	}

	private void Disable() {
		gameObject.SetActive (false);
	}

    void OnTriggerEnter2D(Collider2D other)
    {

       if ( other.gameObject.tag.Equals("Enemy"))
        {
            other.gameObject.GetComponent<EnemyController>().UnderAttack(this.gameObject, attackRate);
        }

    }
}
