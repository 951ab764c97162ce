using UnityEngine;

/// <summary>
/// Follows its target from behind and above, nearer for the player on foot than for a car.
/// </summary>
public class VehicleCamera : MonoBehaviour {

	public Transform target;

	float distance, height;

	public void ManViewSet()
	{
		distance = 4f;
		height = 2f;
	}

	public void CarViewSet()
	{
		distance = 8f;
		height = 3f;
	}

	void LateUpdate () {
		// The player can die, which leaves nothing to follow.
		if (!target)
			return;
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt (target);
	}
}
