using UnityEngine;

/// <summary>
/// The tower's trigger zones, which DroneFlying tells apart when the drone passes.
/// </summary>
public class TowerUpdate : MonoBehaviour {

	public Collider colliderMiddle;
	public Collider colliderTop;
	public Collider colliderLeft;
	public Collider colliderRight;
}
