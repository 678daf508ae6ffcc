/*
 * Destroys its object once the attached particle system's duration has elapsed.
 */
using UnityEngine;

public class CollpartUpdate : MonoBehaviour {

	void Start () {
		Destroy (this.gameObject, this.GetComponent<ParticleSystem>().duration);
	}
}
