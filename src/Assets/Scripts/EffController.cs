/*
 * Shows a short hit effect beside an attacked object, on the side facing the other object and
 * flipped to match, then hides it again after 0.1 seconds.
 */
using UnityEngine;

public class EffController : MonoBehaviour {

	public void Enable(Transform attacked, Transform other) {
		gameObject.SetActive (true);
		// When the attacked object is right of the other, the effect sits 0.15 to its left,
		// unflipped; its own y and z are kept.
		if (attacked.transform.position.x > other.transform.position.x) {
			transform.position = new Vector3(attacked.transform.position.x-0.15f, transform.position.y, transform.position.z);
			transform.localScale= new Vector3(1, transform.localScale.y, transform.localScale.z);
		} else {
			transform.position = new Vector3(attacked.transform.position.x+0.15f, transform.position.y, transform.position.z);
			transform.localScale= new Vector3(-1, transform.localScale.y, transform.localScale.z);
		}
		Invoke ("Disable", 0.1f);
	}
	private void Disable() {
		gameObject.SetActive (false);
	}
}
