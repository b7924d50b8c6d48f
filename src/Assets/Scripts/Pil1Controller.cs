/*
 * Stretches a beam along its local x from scale 1 up to 13 at 100 per second, hides it shortly
 * after it reaches full length, and deals 60 damage to enemies it touches.
 */
using UnityEngine;

public class Pil1Controller : MonoBehaviour {
	private int attackRate = 60;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Growth takes about 0.12 seconds. Local x is kept at one fifth of the scale, so the beam
		// sits at 0.2 at scale 1 and at 2.6 at scale 13.
		if (transform.localScale.x < 13) {
			transform.localScale = new Vector3 (transform.localScale.x + Time.deltaTime * 100, transform.localScale.y, transform.localScale.z);
			transform.localPosition = new Vector3 (transform.localScale.x / 5, transform.localPosition.y, transform.localPosition.z);
		}
		else
		{
			Invoke("Disable",0.2f);
		}
	}

	private void Disable() {
		gameObject.SetActive (false);
	}

	void OnEnable()
	{
		// Resetting the scale and position on every enable lets the same object be reused for each
		// shot.
		transform.localScale = new Vector3 (1, transform.localScale.y, transform.localScale.z);
		transform.localPosition = new Vector3 (transform.localScale.x / 5, transform.localPosition.y, transform.localPosition.z);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag.Equals("Enemy")) {
			other.gameObject.GetComponent<EnemyController>().UnderAttack(this.gameObject, attackRate);
		}

	}
}
