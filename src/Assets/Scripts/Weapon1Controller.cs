/*
 * Thrusts a weapon out along its local x at 5 units per second, pulls it back, then disables
 * itself. The sprite stays hidden until x passes 0.3. The thrust turns back once x passes 1.2 or
 * the weapon touches an enemy, portal or wall, and enemies take 15 damage.
 */
using UnityEngine;

public class Weapon1Controller : MonoBehaviour {
    private int attackRate = 15;
    private bool isPush = true; 
    private int speed = 5;
    private float range = 1.2f;


    void Update () {

		if (isPush)
		{
			if(transform.localPosition.x > 0.3f && !GetComponent<SpriteRenderer>().enabled)
			{
				GetComponent<SpriteRenderer>().enabled = true;
			}
			transform.localPosition = new Vector2(transform.localPosition.x + Time.deltaTime*speed, transform.localPosition.y);
			if(transform.localPosition.x > range)
			{
				isPush = false;
			}			
		}
		else
		{
			// Retraction ends below 0.3, the same point where the sprite appeared, so a hit very
			// close to the origin disables the weapon on the next frame.
			if(transform.localPosition.x < 0.3f)
			{
				Disable();
			}
			else
			{
				transform.localPosition = new Vector2(transform.localPosition.x - Time.deltaTime*speed, transform.localPosition.y);
			}
		}
	}


	void OnEnable()
	{
        // Resetting to x=0 with the sprite hidden makes each enable start a fresh thrust.
        isPush = true;
        transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
        GetComponent<SpriteRenderer>().enabled = false;
	}

	private void Disable() {
		gameObject.SetActive (false);
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Enemy"))
        {
            // Hitting an enemy starts the retraction at once, before the damage is applied.
            isPush = false;
            other.gameObject.GetComponent<EnemyController>().UnderAttack(this.gameObject, attackRate);
        }
        if (other.gameObject.tag.Equals("Portal")||other.gameObject.tag.Equals("Wall"))
        {
            isPush = false;
        }

    }
}
