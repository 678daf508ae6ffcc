/*
 * Spins a gem every frame and destroys it in the physics step once it trails the drone by the
 * spawner's offset.
 */
using UnityEngine;

public class GemUpdate : MonoBehaviour {

    float rotateSpeed = 200; 

	// Update is called once per frame
	void Update () {
        transform.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);

    }

    void FixedUpdate() {


        if (gameObject.transform.position.x < DroneFlying.DRONE.transform.position.x - ObjectSpawner.goDestroyOffX) {
            Destroy(gameObject);
            return;
        }
    }
}
