/*
 * Drives an obstacle that spins its first child and bobs up and down between randomly chosen
 * limits. Each instance gets its own speed, bounds and scale. The obstacle destroys itself once it
 * falls goDestroyOffX behind the drone.
 */
using UnityEngine;
//是物体动画的动画效果控制，上下往复运动，并且向左移动，靠近主角
public class ObstacleUpdate : MonoBehaviour {

    private float rotateSpeed    = 120; //旋转速度
    private float minPosY        = 3;   //上下余动最小Y坐标
    private float maxPosY        = 50;  //上下余动最大Y坐标
    private float nowPosY        = 50;  //X现在目标Y坐标
    private float moveSpeed      = 6;   //物体移动速度
    private Vector3 rotDirection = Vector3.up; //旋转的方式

    void Start () {
        moveSpeed       = UnityEngine.Random.Range(5f,12f);
        minPosY         = UnityEngine.Random.Range(3f, 10f);
        maxPosY         = UnityEngine.Random.Range(40f, 50f);
        nowPosY         = maxPosY;
        transform.localScale = new Vector3(UnityEngine.Random.Range(0.5f, 1.6f), UnityEngine.Random.Range(0.5f, 1.6f), UnityEngine.Random.Range(0.5f, 1.6f));
        if (UnityEngine.Random.Range(0,2) == 0) 
            rotDirection = Vector3.forward;
	}

    void Update () {
        transform.GetChild(0).Rotate(rotDirection * rotateSpeed * Time.deltaTime); 
    }

	void FixedUpdate () {
        //超过无人机，销毁
		if (gameObject.transform.position.x < DroneFlying.DRONE.transform.position.x - ObjectSpawner.goDestroyOffX) {
            Destroy(gameObject);
            return;
        } 
        Vector3 startPos = transform.position;
        // nowPosY is only ever assigned minPosY or maxPosY, so the exact comparisons tell which
        // way it is heading. The target flips once the object reaches the current limit.
        if (nowPosY == maxPosY && startPos.y >= nowPosY) { //判断上下边界
            nowPosY = minPosY;
        } else if (nowPosY == minPosY && startPos.y <= nowPosY) {
            nowPosY = maxPosY;
        }
        Vector3 endPos = new Vector3(startPos.x, nowPosY, startPos.z);
        // Time.deltaTime inside FixedUpdate returns the fixed step, so the speed is in units per
        // second.
        transform.position  = Vector3.MoveTowards(startPos, endPos, moveSpeed * Time.deltaTime);
    }
}
