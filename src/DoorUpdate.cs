/*
 * Opens a two-part door by sliding its first child toward z 24.9 and its second toward z -24.9
 * each physics step, at a speed fixed in Start from ObjectSpawner's door counters. When the door
 * trails the drone, it sets ObjectSpawner.houseNewColor to a new random colour, flags the change,
 * and destroys itself.
 */
using UnityEngine;

public class DoorUpdate : MonoBehaviour {

	private float doorSpeed;

	void Start () {
		// Example: doorCount 10 gives 5.6 - 2 = 3.6; the Max keeps this at 1 or more from 23 doors
		// on, and the clamp bounds the speed to 2..6, or 2..8 in scene 3.
		float doorDrones = Mathf.Max(1, (5.6f - ObjectSpawner.doorCount * 0.2f));
		doorSpeed = ObjectSpawner.doorIntervalTime / (doorDrones * ObjectSpawner.doorIntervalCount) * 2f;

		doorSpeed = Mathf.Clamp (doorSpeed, 2f, 6f);

		if (DroneControls.PLAYER_SCRENE == 3) {
				doorDrones = Mathf.Max (1, (8.6f - ObjectSpawner.doorCount * 0.2f));
				doorSpeed = ObjectSpawner.doorIntervalTime / (doorDrones * ObjectSpawner.doorIntervalCount) * 2f;
				
				doorSpeed = Mathf.Clamp (doorSpeed, 2f, 8f);
		}
	}

	void Update () 
	{
	}

	void FixedUpdate()
	{ 
		if (this.gameObject.transform.position.x <(DroneFlying.DRONE.transform.position.x - ObjectSpawner.goDestroyOffX)) 
		{	
			// Every third count draws a low value of 0.16 to 0.22 for a dark colour; the other
			// counts draw 0.612 to 0.688.
			if(ObjectSpawner.doorCount % 3 == 0){
				ObjectSpawner.houseNewColor = ColorHSV.GetRandomColor(Random.Range(0f, 360f), Random.Range(0.1f, 0.2f), Random.Range(0.16f, 0.22f));
			}else{
				ObjectSpawner.houseNewColor = ColorHSV.GetRandomColor(Random.Range(0f, 360f), Random.Range(0.1f, 0.2f), Random.Range(0.612f, 0.688f));
			}

			ObjectSpawner.needChangeColor = true;
			Destroy(this.gameObject);
			
			return;
		}

		Transform leftDoor = this.gameObject.transform.GetChild(0);
		Transform rightDoor = this.gameObject.transform.GetChild(1);

		Vector3 lDoorPos = leftDoor.position;
		lDoorPos.z = 24.9f;
		Vector3 rDoorPos = rightDoor.position;
		rDoorPos.z = -24.9f;

		leftDoor.position = Vector3.MoveTowards (leftDoor.position, lDoorPos, doorSpeed * Time.deltaTime);
		rightDoor.position = Vector3.MoveTowards (rightDoor.position, rDoorPos, doorSpeed * Time.deltaTime);
	}
}
