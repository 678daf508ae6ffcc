/*
 * Spins a gear every frame. In each physics step it moves the gear up and down between random low
 * and high bounds, and destroys it once it trails the drone by the spawner's offset.
 */
using UnityEngine;

public class GearUpdate : MonoBehaviour {

    float rotateSpeed = 200;

    float minPosY = 3;
    float maxPosY = 50;
    float nowPosY = 50;

	// Use this for initialization
	void Start () {

        minPosY = Random.Range(3f, 10f);
        maxPosY = Random.Range(40f, 50f);
        nowPosY = maxPosY;
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);
	}

    void LateUpdate() {
 
    }

    void FixedUpdate() {

        if (gameObject.transform.position.x < DroneFlying.DRONE.transform.position.x - ObjectSpawner.goDestroyOffX) {
            Destroy(gameObject);
            return;
        }

        Vector3 pos = transform.position;

        // The exact comparison works because nowPosY is only ever copied from one of the bounds.
        // The target switches once the gear reaches it.
        if (nowPosY == maxPosY && pos.y >= nowPosY) {
            nowPosY = minPosY;
        } else if (nowPosY == minPosY && pos.y <= nowPosY) {
            nowPosY = maxPosY;
        }

        Vector3 endPos = new Vector3(pos.x, nowPosY, pos.z);

        transform.position = Vector3.MoveTowards(pos, endPos, 6 * Time.deltaTime);
    }
}
