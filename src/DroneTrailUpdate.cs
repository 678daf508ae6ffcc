using UnityEngine;

public class DroneTrailUpdate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Draws the trail on its own sorting layer.
		GetComponent<Renderer>().sortingLayerName = "sl_drone_trail";
	}
}
