/*
 * Deals a fixed 10 damage to any object tagged Enemy that enters this trigger.
 */
using UnityEngine;

public class BootController: MonoBehaviour {
    private int attackRate=10;
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag.Equals("Enemy")) {
			other.gameObject.GetComponent<EnemyController>().UnderAttack(this.gameObject, attackRate);
		}
		
	}
}
