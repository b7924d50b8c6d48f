/*
 * Moves a hazard back and forth horizontally at 2 units per second between bounds taken from its
 * starting x. It damages any Player it touches and then reverses direction.
 */
using UnityEngine;

public class FireController : MonoBehaviour {


	public int attackRate;
	private float pos1X;
	private float pos2X;
	/// <summary>
	/// Starts false, so the first move is to the left.
	/// </summary>
	private bool isToRight;
	public float range1X= 2.3f;
	public float range2X = -2.3f;
	private float speed=2;
	//Use this for initialization
	void Start () {
		// Bounds are fixed once from the start position: starting at x=1 with the defaults gives a
		// right limit of 3.3 and a left limit of -1.3.
		pos1X = transform.position.x+range1X;
		pos2X = transform.position.x+range2X;
		
	}
	
	// Update is called once per frame
	void Update () {
		if (isToRight) {
			if (pos1X <= transform.position.x) {
				isToRight = false;
			}
			transform.position = new Vector3(transform.position.x+speed*Time.deltaTime,transform.position.y,transform.position.z);
		} else {
			if (pos2X >= transform.position.x) {
				isToRight = true;
			}
			transform.position = new Vector3(transform.position.x-speed*Time.deltaTime,transform.position.y,transform.position.z);
		}
		
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player") {
			other.gameObject.GetComponent<HeroController>().UnderAttack(this.gameObject, attackRate);
			// Touching the player flips the direction, so the hazard bounces off instead of
			// passing through.
			if (isToRight) {
				isToRight = false;
			} else {
				isToRight = true;
			}
		}
	}



}
