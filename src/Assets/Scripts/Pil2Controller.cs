/*
 * Reveals its children two at a time, one pair every 0.01 seconds, and widens its box collider to
 * match. It hides everything 0.2 seconds after the last pair and deals 100 damage to enemies it
 * touches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pil2Controller : MonoBehaviour {
    private int attackRate = 100;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable() {
		StartCoroutine (ToEnable ());
	}

	IEnumerator ToEnable() {
		int i=0;
		while (i< transform.childCount) {
			transform.GetChild (i).gameObject.SetActive(true);
			transform.GetChild (i + 1).gameObject.SetActive(true);
			// Collider width is (i+2)/2.5, so it is 0.8 after the first pair and 1.6 after the
			// second.
			GetComponent<BoxCollider2D>().size = new Vector2 (((i + 2)/2.5f), GetComponent<BoxCollider2D> ().size.y);
			yield return new WaitForSeconds(0.01f);
			i=i+2;
		}
		yield return new WaitForSeconds(0.2f);
		Disable ();
	}

	/// <summary>
	/// Every child is switched off so the next enable can reveal them again pair by pair.
	/// </summary>
	void Disable() {
		for (int x = 0; x < transform.childCount; x=x+2) {
			transform.GetChild (x).gameObject.SetActive(false);
			transform.GetChild (x + 1).gameObject.SetActive(false);
		}
		gameObject.SetActive (false);
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Enemy"))
        {
            other.gameObject.GetComponent<EnemyController>().UnderAttack(this.gameObject, attackRate);
        }
    }
}
