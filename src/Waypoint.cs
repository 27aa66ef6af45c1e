/*
 * A track waypoint that draws its own editor gizmos and stores a direction value, nextDir, that
 * PlayerData reads. RaceData fills nextDir through setNextDir with a signed turn in degrees.
 * calculateNextDir instead writes the heading from this waypoint toward the next one.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
    public float radius = 10.0f;

    /// <summary>
    /// Public, so the inspector can also change it; the property below is read-only.
    /// </summary>
    public float _nextDir;

    public float nextDir {
        get { return _nextDir; }
    }

    // Use this for initialization
    void Start () {

    }

    public void OnDrawGizmos()
    {
         // Draws six horizontal bars, 0 to 5 units up; each spans 10 units either side, scaled by
         // the x scale.
         for (int i = 0; i<=5; ++i)
        {
            Gizmos.DrawLine(
            transform.position + transform.up * i + 10.0f*transform.right*transform.localScale.x,
            transform.position + transform.up * i -10.0f*transform.right * transform.localScale.x
            );
        }
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    
    public void calculateNextDir() {
        RaceData rd = GameObject.FindGameObjectWithTag("WaypointMaster").GetComponent<RaceData>();
        if (rd != null) {
            int index = MathExt.IndexOf(rd.waypoints, this.transform);
            // IndexOf gives -1 when this transform is not in the loop, and in that case nextDir is
            // left unchanged.
            if (index > -1) {
                int nextIndex = index + 1;
                if (nextIndex >= rd.waypoints.Length)
                    nextIndex = 0;

                _nextDir = MathExt.Atan2Deg(rd.waypoints[index].position.x - rd.waypoints[nextIndex].position.x, rd.waypoints[index].position.z - rd.waypoints[nextIndex].position.z);

            }
        }
    }

    public void setNextDir(float ndir) {
        _nextDir = ndir;
    }
}
