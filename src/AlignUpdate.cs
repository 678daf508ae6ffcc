/*
 * Spins the object about the vertical axis every frame and bobs it between a random low and high
 * height each physics step, destroying it once it falls behind the drone by
 * ObjectSpawner.goDestroyOffX on the x axis.
 */
using UnityEngine;

public class AlignUpdate : MonoBehaviour {

	private float rotateSpeed = 200f;
	private float minPosY = 3f;
	private float maxPosY = 50f;
	private float nowPosY = 50f;

	void Start () {
		minPosY = Random.Range(3f, 10f);
		maxPosY = Random.Range(40f, 50f);
		nowPosY = maxPosY;
	}

	void Update () 
	{
		this.transform.Rotate (Vector3.down * rotateSpeed * Time.deltaTime);
	}

	void LateUpdate () {
	
	}

	void FixedUpdate()
	{ 
		if (this.gameObject.transform.position.x <(DroneFlying.DRONE.transform.position.x - ObjectSpawner.goDestroyOffX)) 
		{
			Destroy(this.gameObject);

			return;
		}

		Vector3 newPos = transform.position;
		// The exact float comparisons hold because nowPosY is only ever assigned minPosY or
		// maxPosY.
		if (nowPosY == maxPosY && newPos.y >= nowPosY) {
			nowPosY = minPosY;
		} else if(nowPosY == minPosY && newPos.y <= nowPosY) {
			nowPosY = maxPosY;
		}

		Vector3 moveToPos = new Vector3 (newPos.x, nowPosY, newPos.z);

		transform.position = Vector3.MoveTowards (newPos, moveToPos, 6 * Time.deltaTime);

	}
}
