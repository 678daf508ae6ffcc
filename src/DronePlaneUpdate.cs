using UnityEngine;

public class DronePlaneUpdate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Draws this renderer on the drone's sorting layer.
		GetComponent<Renderer>().sortingLayerName = "sl_drone";
	}
}
