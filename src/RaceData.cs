/*
 * Holds a track's waypoint loop, its cars and their race positions, and publishes itself and its
 * counts through Globals in Awake. Awake reverses the loop if asked, then measures it and sets
 * each waypoint's yaw and signed turn. Every frame, a time trial counts down, and other race types
 * re-rank the cars by each PlayerData's destination. PlayerData calls checkElimination at each lap
 * crossing so elimination races can remove the last car.
 */
using UnityEngine;

public class RaceData : MonoBehaviour {
    public enum RaceType{ Race, TimeTrial, Elimination }
    
    public int numberOfLaps;
    /// <summary>
    /// Only used in TimeTrial, where it counts down to zero.
    /// </summary>
    public float raceTime; // Our Round Timer

    public RaceType raceType;

    public Transform[] waypoints;
    public MCar[] players;
    /// <summary>
    /// Index-aligned with players; 1 is the leader.
    /// </summary>
    public int[] positions;

    protected float realDeltaT;
    protected float lastDeltaT;

    public float trackLength;

    public bool reversed;

    void Awake() {
        Globals._raceData = this;
        // Reversal has to happen before the length and waypoint angles are computed from the
        // order.
        if (reversed) MakeTreckReverse();
        calculateTrackLength();
        // One lap fewer than cars, for example 4 cars race 3 laps.
        if (raceType == RaceType.Elimination)
            numberOfLaps = players.Length - 1;

        
        positions = new int[players.Length];
        Globals.numberOfPlayers = players.Length;
        Globals.numberOfLaps = numberOfLaps;
         
        realDeltaT = 0.0f;
        lastDeltaT = Time.realtimeSinceStartup;

        updateWaypointRotations();

    }
    
    // Update is called once per frame
    public void Update() {
        if (raceType == RaceType.TimeTrial) {
            if (Globals.raceIsOn && raceTime > 0 && !Globals.playerFinished) {
                raceTime -= Time.deltaTime;
                if (raceTime <= 0) {
                    raceTime = 0;
                    Globals.raceIsOn = false;
                    // When time runs out, the race stops and the car at index 0 is marked dead.
                    players[0].dead = true;
                }
            }
        } else {
            if (!Globals.playerFinished)
                updatePlayerPositions();
        }
    }

    public void OnDrawGizmos() {
        for (int i = 0; i < waypoints.Length; ++i) {
            int nxt = i+1;
            if (nxt >= waypoints.Length) nxt = 0;
            Gizmos.color = Color.red;
            Gizmos.DrawLine(waypoints[i].position, waypoints[nxt].position);
        }
    }

    /// <summary>
    /// The first pass sets each waypoint's yaw to the mean of its incoming and outgoing headings.
    /// Example: headings of 170 and -170 are 340 apart, so -170 becomes 190 and the mean is 180
    /// instead of 0.
    /// </summary>
    private void updateWaypointRotations() {
        for (int i = 0; i < waypoints.Length; ++i) {
            Transform prev;
            Transform cur = waypoints[i];
            if (i > 0)
                prev = waypoints[i - 1];
            else
                prev = waypoints[waypoints.Length - 1];

            Transform next;
            if (i < waypoints.Length - 1)
                next = waypoints[i + 1];
            else
                next = waypoints[0];

            float fromPrev = MathExt.Atan2Deg(prev.position.x - cur.position.x, prev.position.z - cur.position.z);
            float toNextAngle = MathExt.Atan2Deg(cur.position.x - next.position.x, cur.position.z - next.position.z);
            if (Mathf.Abs(fromPrev - toNextAngle) > 180) {
                if (fromPrev < toNextAngle) {
                    fromPrev += 360;
                } else {
                    toNextAngle += 360;
                }
            }
            float avgAngle = (fromPrev + toNextAngle) / 2.0f;
            waypoints[i].eulerAngles = new Vector3(0, avgAngle, 0);
        }

        // The second pass stores the signed turn at each waypoint, wrapped into -180..180.
        // Example: 170 - (-170) = 340, which becomes -20.
        for (int i = 0; i < waypoints.Length; ++i) {
            Transform prev;
            Transform cur = waypoints[i];
            if (i > 0)
                prev = waypoints[i - 1];
            else
                prev = waypoints[waypoints.Length - 1];

            Transform next;
            if (i < waypoints.Length - 1)
                next = waypoints[i + 1];
            else
                next = waypoints[0];
            float fromPrev = MathExt.Atan2Deg(prev.position.x - cur.position.x, prev.position.z - cur.position.z);
            float toNextAngle = MathExt.Atan2Deg(cur.position.x - next.position.x, cur.position.z - next.position.z);
            float dir = fromPrev - toNextAngle;
            if (dir < -180.0f)
                dir += 360;
            if (dir > 180.0f) 
                dir -= 360;
            waypoints[i].GetComponent<Waypoint>().setNextDir(dir);
        }
    }
    

    /// <summary>
    /// A car's position is 1 plus the number of cars with a greater destination, so tied cars share
    /// a place. Example: destinations 5, 7 and 7 give positions 3, 1 and 1. This runs in O(n²)
    /// time, with GetComponent calls inside the loop.
    /// </summary>
    void updatePlayerPositions() {
        for (int j = 0; j < players.Length; j++) {
            int position = 1;

            for (int i = 0; i < players.Length; i++) {
                if (players[j].GetComponent<PlayerData>().destination < players[i].GetComponent<PlayerData>().destination)
                    position++;
            }

            positions[j] = position;
        }
    }

    void calculateTrackLength() {
        float length = 0;

        for (int i = 0; i < waypoints.Length; i++) {
            if (i == waypoints.Length - 1) {
                length += Vector3.Distance(waypoints[i].position, waypoints[0].position);
            } else
                length += Vector3.Distance(waypoints[i].position, waypoints[i + 1].position);
        }
        // The closed-loop length, including the closing segment from the last waypoint back to the
        // first, is scaled by a fixed factor.
        trackLength = length * 1.1111112f;
    }

    public void checkElimination() {
        if (raceType == RaceType.Elimination) {
            int highest = -1;
            int secondHighest = -1;
            // Despite the name, the flag stays true only when every car has a lap count of at
            // least 1.
            bool everyoneOnFirstLap = true;
            for (int i = 0; i < positions.Length; ++i) {
                // The cars holding the last and second-to-last positions are found. If no car
                // holds one of these exact positions, for example after a tie, its index stays -1
                // and the indexing below throws.
                if (positions[i] == Globals.numberOfPlayers) {
                    highest = i;
                }
                if (positions[i] == Globals.numberOfPlayers - 1) {
                    secondHighest = i;
                }
                if (players[i].pData.lap <= 0) {
                    everyoneOnFirstLap = false;
                }
            }

            if (everyoneOnFirstLap && Globals.numberOfPlayers > 1) {
                // The last car is eliminated only if it is a whole lap behind the second-to-last
                // car; the live player count drops by one.
                if (players[highest].pData.lap < players[secondHighest].pData.lap) {
                    players[highest].dead = true;
                    Globals.numberOfPlayers--;
                }
            }
        }
    }

    public void MakeTreckReverse() {
        // Index 0 stays as the start; the rest of the loop is flipped. Example: A,B,C,D,E becomes
        // A,E,D,C,B.
        for (int i = 1, j = waypoints.Length - 1; i < j; i++, --j) { 
            Transform iw = waypoints[i];
            waypoints[i] = waypoints[j];
            waypoints[j] = iw;
        }
    }
}
