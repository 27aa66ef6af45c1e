/*
 * Each frame steers this object toward the current entry of WaypointCam's static array, turning
 * gradually while always moving along its own facing. When the waypoint comes within magnitudeMax,
 * it moves on to the next one and wraps to the first after the last, so the loop repeats without
 * end. It needs WaypointCam's Awake to have filled the array.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour {

	private int currentWaypoint = 0;

	public float rotateSpeed = 1.0f;
	public float moveSpeed   = 10.0f;

	public float magnitudeMax = 10;

	void Update () {

		//Si hay waypoints que pasar
		if (WaypointCam.waypoints.Length > 0)
		{
			//Calculate the direction for the approximation of the waypoint
			Vector3 localForwardVector = this.transform.InverseTransformPoint(WaypointCam.waypoints[currentWaypoint].position);

			// The distance test uses the waypoint's local-space position, so this object's scale
			// changes how close counts as reached.
			Vector3 waypointPosition = WaypointCam.waypoints[currentWaypoint].position;

			//Calculate rotation
			Quaternion rotation = Quaternion.LookRotation(waypointPosition-this.transform.position);

			//Rotate slowly to avoid wobble
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotateSpeed);

			//Move in the direction we are heading
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			// Movement follows the current facing, not the straight line to the target, so the
			// path curves; a larger rotateSpeed gives tighter turns.
			transform.position += forward * moveSpeed * Time.deltaTime;

			//Around waypoints
			if (localForwardVector.magnitude < magnitudeMax)
			{
				currentWaypoint++;

				// Si lego al ultimo waypoint vuelvo a empezar
				if (currentWaypoint >= WaypointCam.waypoints.Length)
				{
					currentWaypoint = 0;
				}
			}
		}
	}
}
