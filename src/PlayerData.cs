/*
 * Tracks one car's progress around the RaceData waypoint loop: the current and previous waypoint,
 * the lap count, lap and race timers, and a continuous progress value, destination, that RaceData
 * ranks cars by. Start must run before Update can advance anything; it links RaceData, the
 * DummyHelper object and MCar, then calls RestartRace. Each frame, passing the current waypoint
 * calls nextWaypoint. That method counts laps, finishes the race and reports the result through
 * FinishedRace, and saves level progress for the player's car.
 */
using UnityEngine;
using System;


public class PlayerData : MonoBehaviour {

    /// <summary>
    /// Raised once for the player's car on finishing: true when the position at index 0 of RaceData
    /// is 1, false otherwise.
    /// </summary>
    public event Action<bool> FinishedRace;

    /// <summary>
    /// Starts at -1 and only begins counting once _lap is above 0; crossing the lap line resets it
    /// to 0.
    /// </summary>
    protected float _lapTime = -1;
    /// <summary>
    /// Sentinel meaning "no lap recorded"; bestLap reports -1 while it is unchanged.
    /// </summary>
    protected float _bestLap = 10000000;

    protected float _destination;
    protected RaceData _raceData;

    protected int _lap;

    protected float _raceTime;
    protected float _nextDIR;

    protected bool _playerFinished;
    public float destination { get{ return _destination; } }
    public int lap { get{ return _lap; } }
    public float lapTime { get{ return _lapTime; } }
    public float raceTime { get{ return _raceTime; } }
    public float bestLap { get{ if(_bestLap == 10000000) return -1; return _bestLap; } }
    public float nextDIR { get{ return _nextDIR; } }
    public bool playerFinished { get { return _playerFinished; } }

    protected MCar _car;

    // Use this for initialization
    void Start () {

	    // Needs an object tagged WaypointMaster that carries RaceData; RestartRace must come after
	    // this because it reads _raceData.waypoints.
	    _raceData = GameObject.FindGameObjectWithTag ("WaypointMaster").GetComponent<RaceData> ();
        _dummyHelper = GameObject.Find("DummyHelper");
        _car = transform.GetComponent<MCar>();
        RestartRace();
	}



    public Vector3 stagaznam;
    protected GameObject _dummyHelper;
    // Update is called once per frame
    void Update () {
	    if (currentWP) {
            Vector3 tr = currentWP.InverseTransformPoint(this.transform.position);
            
            relTr = tr;
            // A negative local z means the car is on the far side of the current waypoint's plane,
            // so that waypoint counts as passed.
            if(tr.z < 0) {
                nextWaypoint();
            }
            relativePos = transform.InverseTransformPoint(currentWP.position);
            float s = MathExt.Atan2Deg(currentWP.position.x - prevWP.position.x, currentWP.position.z - prevWP.position.z);
            Vector2 b = new Vector2(currentWP.position.x, currentWP.position.z);
            Vector2 a = new Vector2(prevWP.position.x, prevWP.position.z);
            float d = Vector2.Distance(b, a);
            // Fraction of the prev-to-current segment covered. Example: d = 20 and stagaznam.z = 5
            // give 0.25. With lap 2, 10 waypoints and prevWP_ind 3, destination = 2*10 + 3 + 0.25
            // = 23.25. stagaznam still holds the value from the previous frame here, because it is
            // recomputed below.
            float z = stagaznam.z / d;
            _destination = _lap * _raceData.waypoints.Length + prevWP_ind + z;
            // The helper is placed at the previous waypoint and turned to the segment heading s,
            // so stagaznam becomes the car's position in the segment's own frame.
            if(_dummyHelper!= null) {
                _dummyHelper.transform.position = prevWP.position;
                _dummyHelper.transform.eulerAngles = new Vector3(0, s, 0);
                stagaznam = _dummyHelper.transform.InverseTransformPoint(this.transform.position);
            }
        }
        // The race timer runs whenever the race is on; the lap timer runs only after the first
        // lap-line crossing.
        if (Globals.raceIsOn) {
            _raceTime += Time.deltaTime;
            if(_lap > 0) {
                _lapTime += Time.deltaTime;
            }
        }
        
        
	}

    /// <summary>
    /// Resets only the waypoint tracking; lap, timers and finished state are left unchanged.
    /// </summary>
    public void RestartRace() {
        currentWP_index = 0;
        currentWP = _raceData.waypoints[0];
        prevWP_ind = getPrevWP_index();
        prevWP = getPrevWP();
        
    }

    public Transform CurrentWaypoint{
        get { return currentWP; }
    }

    public Transform NextWaypoint{
        get {
            int temp = currentWP_index + 1;
            if(temp >= _raceData.waypoints.Length)
                temp = 0;
            return _raceData.waypoints[temp];
        }
    }

    public Transform currentWP;
    protected Transform prevWP;

    protected int prevWP_ind;
    protected int currentWP_index;

    /// <summary>
    /// Gives -1 when waypoints or currentWP is null. getPrevWP indexes the array with the result
    /// directly, so that case throws IndexOutOfRangeException.
    /// </summary>
    private int getPrevWP_index() {
        if (_raceData.waypoints != null && currentWP != null) {
            int index = MathExt.IndexOf(_raceData.waypoints, currentWP);
            int prevIndex = index - 1;
            if (prevIndex < 0)
                prevIndex = _raceData.waypoints.Length - 1;
            return prevIndex;
        }
        return -1;
    }

    public Transform getPrevWP() {
        return _raceData.waypoints[getPrevWP_index()];
    }

    private int getNextWP_index() {
        if (_raceData.waypoints != null && currentWP != null) {
            int index = MathExt.IndexOf(_raceData.waypoints, currentWP);
            int nextIndex = index + 1;
            if (nextIndex >= _raceData.waypoints.Length)
                nextIndex = 0;
            return nextIndex;
        }
        return -1;
    }

    public Transform getNextWP() {
        return _raceData.waypoints[getNextWP_index()];
    }

    public void nextWaypoint() {
        currentWP_index += 1;
        if (currentWP_index >= _raceData.waypoints.Length)
            currentWP_index = 0;

        // Reaching index 1 means waypoint 0, the lap line, was just passed. The first crossing
        // makes _lap 1. The best lap is taken only from _lap 2 on, because the first period runs
        // from the start to the line.
        if (currentWP_index == 1) {
            _lap += 1;
            if (_lapTime < _bestLap && _lap > 1) {
                _bestLap = _lapTime;
            }

            if (_lap > 0)
                _lapTime = 0;
            _raceData.checkElimination();
            // Example with numberOfLaps 3: the fourth crossing makes _lap 4 and finishes the car.
            // As the first finisher it gets _lap = 4 + 10 + 1 = 15, which raises its destination.
            if (_lap > Globals.numberOfLaps && !_playerFinished) {
                _playerFinished = true;
                Globals.lastFinished += 1;
                _lap += 10 + Globals.lastFinished;
                if (this._car.is_player) {
                    Globals.playerFinishedRace();
                    // Clearing is_player keeps this block from running again for the same car.
                    this._car.is_player = false;
                    if (_raceData.positions[0] > 1) {
                        if (FinishedRace != null) FinishedRace(false); 
                    }
                    else
                    {
                        if (FinishedRace != null) FinishedRace(true); 

                        // GetInt returns 0 for a missing key. "max" moves up by one only when the
                        // finished level equals the stored maximum.
                        int prevHighestLevel = PlayerPrefs.GetInt("max");
                        if ( prevHighestLevel == Globals.level ) {
                            PlayerPrefs.SetInt("max", Globals.level + 1);
                            PlayerPrefs.Save();
                        }
                    }
                } 
            }
        }
        // Refreshed after every index change so Update measures against the new segment and
        // nextDIR matches the new waypoint.
        currentWP = _raceData.waypoints[currentWP_index];
        prevWP_ind = getPrevWP_index();
        prevWP = getPrevWP();
        _nextDIR = currentWP.GetComponent<Waypoint>().nextDir;
    }

    public string _SpriteIconName;
    public Color _Color;


    public Vector3 relTr;
    protected Vector3 relativePos;
    public float dist1;
}
