/*
 * Collects this object's Transforms into a static array for FlyCam and draws each one as gizmo
 * spheres in the editor.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour {
	public static Transform[] waypoints;
	public Color WaypointsColor = new Color(1f, 0.0f, 0.0f, 1f);
	public bool draw = true;

	void Awake()
	{
		// GetComponentsInChildren also returns this object's own Transform first, so the parent is
		// itself the first waypoint.
		waypoints = gameObject.GetComponentsInChildren<Transform>();
	}

	void OnDrawGizmos()
	{
		if (draw) {
			// Refilling here keeps the gizmos in step with edits made in the editor.
			waypoints = gameObject.GetComponentsInChildren<Transform>();
			foreach (Transform waypoint in waypoints) {
				Gizmos.color = WaypointsColor;
				Gizmos.DrawSphere (waypoint.position, 1f);
				Gizmos.color = WaypointsColor;
				Gizmos.DrawWireSphere (waypoint.position, 6f);
			}
		}
	}
}
