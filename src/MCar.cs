/*
 * Simulates a car whose own motor model drives four raycast wheels, for both the player and AI
 * opponents. Start caches the base tuning values, marks the driven wheels, fills the wheel array
 * and looks up shared scene objects. Update turns mobile input (or updateAI for non-player cars)
 * into motorInput, steeringInput and a nitro boost, and handles manual resets. FixedUpdate scales
 * the limits by that boost, integrates motorSpeed, hands it to the driven wheels, then calls each
 * wheel's CarUpdate; driven wheels feed their tire force back through AddForceOnMotor. The same
 * step then sets engine audio and resets a car that is tipped over or has fallen off the track.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class MCar : MonoBehaviour {

	// Range=0 <==> 1
	private float currentColorAlpha;
	[Range(0,1)]
	public float colorAlpha=1f;

	/// <summary>
	/// WHEELS
	/// </summary>
	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelRL;
	public Transform wheelRR;
	public bool frontWheelSteering = false;
	public bool rearWheelSteering = false;
	public bool frontWheelDrive = false;
	public bool rearWheelDrive = false;
	public float minSteeringAngle;
	public float maxSteeringAngle;
	public float highSpeed;
	public float motorMass;
	public float motorDrag;
	public float maxAcceleration;
	public float maxMotorSpeed;
	public float minTorque;
	public float maxTorque;
	public Vector3 centerOfMass;
	public MWheel scriptWheelFL;
	public MWheel scriptWheelFR;
	public MWheel scriptWheelRL;
	public MWheel scriptWheelRR;
	/// <summary>
	/// Filled in Start in the order FL, FR, RL, RR.
	/// </summary>
	public MWheel[] wheels;
	public float steeringInput;
	public float motorInput;
	public float motorTorque;
	public float motorAccel;
	public float motorSpeed;
	public float steeringAngle;
	public float forwardSpeed;
	/// <summary>
	/// Distances to the hits of the AI's right (d1) and left (d2) feelers; 0 means that feeler hit
	/// nothing. They are also read by OnDrawGizmos.
	/// </summary>
	public float d1=0,d2=0;
	/// <summary>
	/// Cleared at the start of each FixedUpdate and set again by OnCollisionStay, so isColliding
	/// reports contacts from the latest physics step.
	/// </summary>
	private bool colliding = false;
	private bool brakeLock = false;
	private float lastBrakeLock;

	/// <summary>
	/// CAR PARTS
	/// </summary>
	public Transform transformC;	
	public bool dead = false;
	public Vector3 vel;

	/// <summary>
	/// SKINS
	/// </summary>
	Mesh mesh;
	Mesh originalMesh;
	Transform meshObj;

	/// <summary>
	/// Seconds the car has been slow (and, in the FixedUpdate check, tipped); past 2.5 the car is
	/// reset onto the track.
	/// </summary>
	protected float timeSpentInBug=0f;
	public AudioSource engineNoThrottleSource;
	public AudioSource engineThrottleSource;
	public bool is_player=true;
	/// <summary>
	/// Either 1 or 1.3; FixedUpdate multiplies speed, torque, acceleration and highSpeed by it and
	/// divides the steering angle by it.
	/// </summary>
	protected float _nitroBoost=1;
	public float _damage=0;
	/// <summary>
	/// Kept between 0 and 100 by addNitro; drained at 10 per second while boosting, so a full tank
	/// lasts 10 seconds.
	/// </summary>
	public float nitro=0;
	public float AI_reflex=0.5f;

	/// <summary>
	/// Base tuning captured in Start. FixedUpdate rebuilds the public limits from these each step,
	/// so the boost never compounds.
	/// </summary>
	protected float _maxMotorSpeed;
	protected float _maxTorque;
	protected float _maxAcceleration;
	protected float _highSpeed;
	protected float _maxSteeringAngle;
	protected CarCrashSnd _carSnds;
	
	//TIRESMOKE OBJECT
	public Transform tireSmokeObj;
	public GameObject sparkiz;
	
	public PlayerData pData { get { return _playerData; }}
	
	protected PlayerData _playerData;

	/// <summary>
	/// Ramps from 0 to 1 at 5 per second while boosting (full after 0.2 s) and drops to 0 when not
	/// boosting; it scales the flame size.
	/// </summary>
	protected float _nitroUsing;
	public float nitroUsing { get { return _nitroUsing; }}

	private Transform _nitroFlame1;
	private Transform _nitroFlame2;
	
	/// <summary>
	/// Latch so the empty-nitro sound plays once per press instead of every frame.
	/// </summary>
	private bool _NitroChanged;
	/// <summary>
	/// Cooldown of 1 second between manual resets.
	/// </summary>
	private float _ResetTimer;
	 
	
	private SoundEffectManager _soundEffectManager;
	
	public void Awake()
	{
		// Copying the value here keeps the first Update from calling ChangeAlpha.
		currentColorAlpha = colorAlpha;
	}
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	public void Start () {

		_maxMotorSpeed  = maxMotorSpeed;
		_maxTorque= maxTorque;
		_maxAcceleration = maxAcceleration;
		_highSpeed = highSpeed;
		_maxSteeringAngle = maxSteeringAngle;
        transformC = transform;
		// Tuning for the center of mass is local to the car and replaces the value Unity computes
		// from the colliders.
		rigidbody.centerOfMass = centerOfMass;

		if (frontWheelDrive) {
			scriptWheelFL.driven = scriptWheelFR.driven = true;
		}
				
		if (rearWheelDrive) {
			scriptWheelRL.driven = scriptWheelRR.driven = true;
		} 
		
		wheels = new MWheel[4];
		wheels[0] = scriptWheelFL;
		wheels[1] = scriptWheelFR;
		wheels[2] = scriptWheelRL;
		wheels[3] = scriptWheelRR;
		
		dead = false;
		_playerData = transform.GetComponent<PlayerData>();
		// The scene must contain objects named tireSmoke and collisionSparks. They are shared
		// emitters that are moved to each emission point before use.
		tireSmokeObj= GameObject.Find("tireSmoke").transform;
		sparkiz = GameObject.Find("collisionSparks");
		// The car needs child objects named CarSounds, NitroFlameL and NitroFlameR.
		_carSnds= transform.FindChild("CarSounds").GetComponent<CarCrashSnd>();
		 _nitroFlame1= transform.FindChild("NitroFlameL").transform;
		_nitroFlame2= transform.FindChild("NitroFlameR").transform;
		
		_soundEffectManager = FindObjectOfType<SoundEffectManager>();
		
	}

	void ChangeAlpha()
	{
		
		// Nothing happens while no mesh has been assigned.
		if(mesh)
		{
			Color[] colors = mesh.colors;
			Debug.Log("Colors.Length="+colors.Length);			
			for(int i=0; i<colors.Length; ++i)
			{
				colors[i].a = currentColorAlpha;	
			}
		
			mesh.colors = colors;

		}
	}
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	public void Update() 
	{
		if (currentColorAlpha != colorAlpha)
		{
			currentColorAlpha = colorAlpha;
			ChangeAlpha();
		}
		
		if(_ResetTimer > 0 )
			_ResetTimer -= Time.deltaTime;
		if (Globals.raceIsOn) {
			if (is_player) {
				
				if(Input.GetKeyDown(KeyCode.R) || UniversalInput.ResetKey ) { 
					
					// The flag is cleared even when the cooldown blocks the reset, so one press
					// makes at most one attempt.
					UniversalInput.ResetKey = false; 
					if(_ResetTimer <= 0)
					{
						resetOnTrack();
						_ResetTimer = 1;
					}
				}
				
				//Used only for i/android. As there is no WASD on those big round joysticks 8!
				if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				{

					// Steering ramps at 3 per second, reaching full lock from center in a third of
					// a second; at dt 0.02 each frame adds 0.06.
					if(UniversalInput.LeftKey || UniversalInput.RightKey)
					{
						if (UniversalInput.LeftKey) {							
							steeringInput-=Time.deltaTime*3;							
						}
						if (UniversalInput.RightKey) {							
							steeringInput+=Time.deltaTime*3;
						}
						steeringInput=Mathf.Clamp(steeringInput,-1,1);
					}
					else
					{
						// With no key held, input decays toward 0. The one-sided clamp stops it at
						// zero instead of letting it cross to the other sign.
						if(steeringInput > 0 )
						{
							steeringInput-= Time.deltaTime*3;
							steeringInput =  Mathf.Clamp(steeringInput,0,1);
						}
						if(steeringInput < 0 )
						{
							steeringInput+= Time.deltaTime*3;
							steeringInput =  Mathf.Clamp(steeringInput,-1,0);
						}
					}
					
					// Throttle uses the same ramp and decay as steering, with Down taking it
					// toward -1 (brake or reverse).
					if(UniversalInput.UpKey || UniversalInput.DownKey)
					{
						if (UniversalInput.DownKey) {							
							motorInput-=Time.deltaTime*3;							
						}
						
						
						if (UniversalInput.UpKey) {							
							motorInput+=Time.deltaTime*3;
						}
						motorInput=Mathf.Clamp(motorInput,-1,1);
					}
					else
					{
						if(motorInput > 0 )
						{
							motorInput-= Time.deltaTime*3;
							motorInput =  Mathf.Clamp(motorInput,0,1);
						}
						if(motorInput < 0 )
						{
							motorInput+= Time.deltaTime*3;
							motorInput =  Mathf.Clamp(motorInput,-1,0);
						}
					}
					
					// Nitro forces full throttle and the 1.3 boost while any nitro remains.
					if(nitro>0 && UniversalInput.NitroKey)
					{
						motorInput = 1;
						_nitroBoost = 1.3F;
						nitro-=Time.deltaTime*10f;
						
						if(nitro < 0)
							nitro = 0;

						_nitroUsing += (Time.deltaTime*5);

						if(_nitroUsing > 1)
							_nitroUsing = 1;
						
					}
					else
					{
						_nitroBoost  = 1; //kansel nitro
						_nitroUsing = 0;
					}
					// Pressing nitro with an empty tank plays the empty sound once until the key
					// is released.
					if(UniversalInput.NitroKey && nitro <=0  ) 
					{
						if(!_NitroChanged)
						{
							_carSnds.playNitroEmpty();
							_NitroChanged = true;
						}
						
					}
					else
					{
						_NitroChanged = false;
					}
					
				}
				
			}
			
			else{
			// Non-player cars get their inputs from updateAI.
			updateAI();
			}
			
			// Runs for every car during the race; with _nitroUsing at 0 the flames scale to zero.
			UpdatenitroFlames();
		}
	}

	/// <summary>
	/// The FixedUpdate is at a fixed timestep and used for physics. 
	/// Skidmarks and steering are also done here to create a smoother and more realistic looking steering effect on screen.
	/// </summary>
	public void FixedUpdate() {
		colliding = false;

		// Heavy drag while idle and almost stopped keeps a parked car from creeping; any throttle
		// or motion removes it.
		if (motorInput == 0 && Mathf.Abs(forwardSpeed) < 1 && rigidbody.velocity.magnitude < 0.3f) {
			rigidbody.drag = 20;
		} else {
			rigidbody.drag = 0;
		}
		
		if(dead)
		{
			// A dead car brakes against its own motion until it is below 5, then coasts; e.g.
			// forwardSpeed 12 gives motorInput -1.
			if(Mathf.Abs(forwardSpeed) > 5)	
			{
				motorInput=Mathf.Sign(forwardSpeed)*-1;
			}
			else
			{
				motorInput = 0;
			}
		}
		
		// Speed along the car's own forward axis; it is negative when reversing.
		forwardSpeed = transformC.InverseTransformDirection(rigidbody.velocity).z;

		if (_playerData.playerFinished) {
			_nitroBoost = 1.0f;
			_nitroUsing = 0;
		}

		// Example: with base maxMotorSpeed 50 and steering 30, boost gives 65 and about 23
		// degrees.
		maxMotorSpeed = _maxMotorSpeed * _nitroBoost;
		maxTorque= _maxTorque * _nitroBoost;
		maxAcceleration = _maxAcceleration * _nitroBoost;
		highSpeed = _highSpeed * _nitroBoost;
		maxSteeringAngle = _maxSteeringAngle/ _nitroBoost;

		if (motorInput < 0 && brakeLock) {
			motorInput = 0;
		}
		
		// Example: steeringInput 1 and steeringAngle 30 give 1 - 1/3 = 0.667, and the look vector
		// (0.333, 0, 0.667) yaws the wheels about 26.6 degrees. steeringAngle here is the value
		// from the previous step.
		float turnDecay = 1 + -1 * Mathf.Abs((steeringInput * (steeringAngle / 90))); // turnDecay is a multiplier which reduces straight movement by the turning angle.
	
	
	
	/// FRONT WHEEL STEERING ///
	if (frontWheelSteering) {
		
		/// this is a bit of a kludgy way to steer, but it's the best way I know, as the rotation of the wheels where the graphics are seems easier to control.
		wheelFL.localRotation = wheelFR.localRotation = Quaternion.LookRotation(new Vector3((steeringInput * (steeringAngle / 90)), 0, turnDecay));
	}
	/// REAR WHEEL STEERING ///
	if (rearWheelSteering) {

		// The opposite sign turns the rear wheels against the front ones.
		wheelRL.localRotation = wheelRR.localRotation = Quaternion.LookRotation(new Vector3((steeringInput * -1 * (steeringAngle / 90)), 0, turnDecay));
	}
	
	if (frontWheelDrive || rearWheelDrive) {
		
			// Torque falls from maxTorque/30 at rest to minTorque/30 at top speed; Mathf.Lerp
			// clamps its parameter, so reverse speeds use full torque. E.g. 300 and 60 at half
			// speed give 6 times the input. The floor of 1 keeps the later divisions by
			// motorTorque away from zero.
			motorTorque = Mathf.Lerp(maxTorque / 30, minTorque / 30, motorSpeed / maxMotorSpeed) * Mathf.Abs(motorInput);
			if (motorTorque < 1) {
				motorTorque = 1;
			}
			
			// Acceleration fades linearly to 0 at maxMotorSpeed. Pressing brake while moving
			// forward makes it 1.9 times stronger.
			motorAccel = Mathf.Lerp(maxAcceleration, 0, motorSpeed / maxMotorSpeed);
			
			if (motorSpeed > 0 && motorInput < 0) {
				motorAccel *= 1.9f;
			}
			
			// Full steering at rest, narrowing to minSteeringAngle at highSpeed and above.
			steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, rigidbody.velocity.magnitude / highSpeed);	
		
		motorSpeed = motorSpeed + ((motorInput * motorAccel / motorMass) * Time.fixedDeltaTime); 

		// Reverse is limited to a third of top speed; e.g. a maximum of 60 gives a range of -20 to
		// 60.
		motorSpeed = Mathf.Clamp(motorSpeed, maxMotorSpeed * -1 / 3, maxMotorSpeed);
	
	
	
		// The driven wheels take this speed now, so the motor drag below only affects the next
		// step.
		if (frontWheelDrive) {
			scriptWheelFL.speed = scriptWheelFR.speed = motorSpeed;
		}
		
		if (rearWheelDrive) {
			scriptWheelRL.speed = scriptWheelRR.speed = motorSpeed;
		}

		// Drag removes a share of motorSpeed proportional to motorDrag/motorTorque each second, so
		// higher torque loses less.
		motorSpeed = motorSpeed + (((motorSpeed * -1) * motorDrag / motorTorque) * Time.fixedDeltaTime);
	
		
	}
	
	// Wheels update after the motor. Each applies its suspension and friction forces, and the
	// driven ones adjust motorSpeed through AddForceOnMotor.
	scriptWheelRL.CarUpdate();
	scriptWheelRR.CarUpdate();
	scriptWheelFL.CarUpdate();
	scriptWheelFR.CarUpdate();
	
	vel = transform.rigidbody.velocity;
	
	/// SOUND - engine volume and pitch are controlled here.
	
	if (Globals.soundEnabled) {
		// The raw absolute forward speed, not a percentage; at 20 the throttle pitch becomes 0.4.
		var speedPercentage = Mathf.Abs(forwardSpeed);

		// Both sources pause together, and they restart together once neither pause nor the intro
		// camera applies.
		if (Globals.paused()) {
			engineThrottleSource.Pause();
			engineNoThrottleSource.Pause();
		} else if (!Globals.introCameraView) {		
			if (!engineThrottleSource.isPlaying) {
				engineThrottleSource.Play();
				engineNoThrottleSource.Play();
			}
		
			// Crossfade: throttle plays the throttle source; off throttle the no-throttle source
			// leads and the throttle source stays quieter and lower.
			if (motorInput > 0) {	
				
				engineNoThrottleSource.volume = 0;
				
				
				engineThrottleSource.volume = 0.1f + 0.2f*speedPercentage;
				
				engineThrottleSource.pitch =0.02f*speedPercentage;
			
			} else { //Mathf.Abs(forwardSpeed) is speedPercentage
				
				engineNoThrottleSource.volume = 0.1f + 0.2f*speedPercentage;
				
				engineNoThrottleSource.pitch=0.02f*speedPercentage;
				
				engineThrottleSource.volume =0.1f*speedPercentage;
				
				engineThrottleSource.pitch=0.01f*speedPercentage;
			}
		}
	}
	
	if(!dead)
	{
		if(forwardSpeed < 2.5f )
		{
			// localEulerAngles run from 0 to 360, so this counts a roll beyond about 20 degrees or
			// a pitch beyond about 10 degrees either way as tipped.
			if((transform.localEulerAngles.z > 20 && transform.localEulerAngles.z < 340 ) || ( transform.localEulerAngles.x > 10 && transform.localEulerAngles.x < 350))
			{
				timeSpentInBug += Time.deltaTime;
				
				if(timeSpentInBug > 2.5f)
				{
					resetOnTrack();
					timeSpentInBug = 0;
				}
			}
		}
		else
		{
			timeSpentInBug = 0;
		}
	}
	
	// A car that falls below -30 is put back at once.
	if(transform.position.y < -30)
	resetOnTrack();
	
	
	}
	
	public void AddForceOnMotor(float force) {
		
		// Dividing by torque makes the same wheel force change motorSpeed less at high torque.
		// Driven wheels pass forwardDifference * friction * fixedDeltaTime.
		motorSpeed = motorSpeed + (force / motorTorque);
		
	}
	
	/****** COLLISION ******/
	void OnCollisionEnter(Collision collision) 
	  {	
		
		if(Globals.soundEnabled)
		{			
	
			 float force =collision.impactForceSum.magnitude;
			 
			 // Crash sound strength follows the total impact force.
			 _carSnds.playCrashSnd(force);
		}
		
		
	}
	
	void OnCollisionStay(Collision collision) 
  	{
    	colliding = true;
		// Applied every step of a contact, so sparks can keep coming during a scrape.
		frictionDamage(collision);
		
  	}
	
	public bool isColliding() {		
		
		return colliding;
		
	}
	  
	public bool isGrounded() {
		
		// True only when all four wheel rays hit ground; one wheel in the air makes it false.
		bool ground = scriptWheelFL.isGrounded() && scriptWheelRL.isGrounded() && scriptWheelFR.isGrounded() && scriptWheelRR.isGrounded();
		
		return ground;
		
	}
	
	
	public void shootSmoke(Vector3 pos, int am = 1)
	{
		if(tireSmokeObj)
		{
			
			tireSmokeObj.position =pos;
			// Emits am particles from the shared emitter moved to pos. The tire sound plays even
			// when no emitter was found.
			tireSmokeObj.GetComponent<ParticleSystem>().Emit(am);
		}	
		_carSnds.playTireSnd();
	}
	
	public void startEngine()
	{
		
		// Only stops the engine sources, and only when sound is disabled.
		if(!Globals.soundEnabled)
		{
			engineNoThrottleSource.Stop();
			engineThrottleSource.Stop();
		}
		
	}
	
	void frictionDamage(Collision collision)
	{
		float speed=0;
		if(collision.rigidbody)
		{
			// Dot product of both velocities over 100. Cars moving together at 50 give 25 and can
			// spark; opposite directions give a negative value that never does.
			speed = Vector3.Dot(collision.rigidbody.velocity , rigidbody.velocity);
			speed/=100;
			
		}
		else
		{
			speed = rigidbody.velocity.magnitude;
		}
		
		if(speed >15)
		{	

				// The loop runs once, so only the first contact point is used.
				for (var i =0 ; i < 1; i ++)
				{
					if (sparkiz)
					{
						sparkiz.transform.position = collision.contacts[i].point;
						// One particle per 4 units of speed, capped at 3; e.g. speed 10 gives 2.
						int cnt =  Mathf.FloorToInt(rigidbody.velocity.magnitude/4);
						if(cnt > 3)
							cnt = 3;
						if(cnt >0)
							sparkiz.particleSystem.Emit(cnt);
					}
				}
			
		}
	}
	
	public void addNitro(float a)
	{
		nitro+=a;
		
		// Nitro is capped at 100.
		if(nitro > 100)
			nitro = 100;
	}
	
	
	public void resetOnTrack(bool  isWater = false)
	{
		if(!isWater)
		{
			
		   	Vector3 prevPos = _playerData.getPrevWP().position;
			
			// The car goes to the previous waypoint's x and z. Height is fixed first because
			// TransformPoint below uses the new pose.
			transform.position = new Vector3(prevPos.x,0.3f,prevPos.z);
			
			
			// Atan2Deg(dx, dz) gives a yaw measured from +z toward +x; dx 0 and dz 10 gives 0, dx
			// 10 and dz 0 gives 90.
			float dir = MathExt.Atan2Deg(_playerData.CurrentWaypoint.position.x - prevPos.x,_playerData.CurrentWaypoint.position.z - prevPos.z);
			
			transform.eulerAngles = new Vector3(0,dir,0);
			
			
			Vector3 respawnPos = transform.TransformPoint(0,0,_playerData.stagaznam.z*2);
			// Clears the kinematic state left by HitWater and removes all motion, including the
			// motor's stored speed.
			rigidbody.isKinematic=false;
			rigidbody.velocity = rigidbody.angularVelocity = Vector3.zero;
			motorSpeed = 0;
			
			
			RaycastHit hit;
			// Casting down from 50 above over 100 units finds the ground under the point ahead; on
			// a miss the unsnapped point is used.
			if( Physics.Raycast(respawnPos + new Vector3(0,50,0), Vector3.down, out hit ,100 ) )
			{
					Debug.Log ("Hit " + hit.collider.gameObject.name);
					transform.position = hit.point + Vector3.up;
			}
			else
			transform.position = respawnPos;
		}
		else //hit a water obstacle, pause for a bit, return to end of last waypoint.
		{
			StartCoroutine(HitWater());
		}
	}
	
	/// <summary>
	/// The car is kinematic for 2 seconds, sinking at 0.5 per second for the first second and
	/// rising for the next. It is then set one unit above the next waypoint, facing opposite that
	/// waypoint's yaw.
	/// </summary>
	IEnumerator HitWater() {
		rigidbody.isKinematic = true;
		float t=2;
		Vector3 pos;
		
		pos= transform.position;
		
		while(t > 0)
		{	if(t>1)
			{
				pos.y -= Time.deltaTime*0.5f;
			}
			else
			{
				pos.y+=Time.deltaTime*0.5f;
			}
			transform.position =pos;	
			t-=Time.deltaTime;
			yield return new WaitForEndOfFrame();		
		}
		
		rigidbody.isKinematic = false;
		
		Transform next = _playerData.getNextWP();
		Vector3 prevWPpos = _playerData.CurrentWaypoint.position;
		
		float dir = MathExt.Atan2Deg(next.position.x - prevWPpos.x,next.position.z - prevWPpos.z);
		
			
		transform.eulerAngles = new Vector3(0,next.eulerAngles.y - 180,0);		
			
		transform.position = next.position + Vector3.up;
		
			
		yield return null;
	}
	
	
	public void OnTriggerEnter(Collider collider)
	{
		
		// Only the current waypoint counts, so touching any other waypoint does not advance
		// progress.
		if(collider.GetComponent<Waypoint>() && collider.transform == this._playerData.CurrentWaypoint )
		{
			this._playerData.nextWaypoint();
		}
		
		
		if(collider.GetComponent<Powerups>())
		{
			
			Powerups p = collider.GetComponent<Powerups>();
			if(p.pupType == Powerups.powerupType.Nitro)
			{
				// Pickup is refused at a full tank; otherwise 25 is added, capped at 100.
				if(nitro <= 99)
				{
					addNitro (25.0f);
					p.PickUp();
					if(is_player)
						_soundEffectManager.PlayNitro();
				}
			}
			
		}
		else if(collider.CompareTag("Water"))
			{ 
				resetOnTrack(true);
			}
		
	}
	
	void updateAI() {
		
			if(_playerData)
			{
				//Calculations...
				float dist2next = Vector3.Distance(_playerData.CurrentWaypoint.position,transform.position);
			
				// The AI always starts from full throttle and brakes only for corners and
				// obstacles below.
				motorInput = 1.0f;
				
				//Corners will slow the car down.
				
				float speed = 5 + (forwardSpeed * 0.5f + AI_reflex);
		
					if(speed > _highSpeed)
						speed = _highSpeed;
		
				// The waypoint is taken to the car's height and into local space, so x is its
				// sideways offset.
				Vector3 point = transform.InverseTransformPoint(new Vector3(_playerData.CurrentWaypoint.position.x, transform.position.y, _playerData.CurrentWaypoint.position.z));
				
				// Example: 14 units from a sharp corner gives a limit of 50 * 14/35 = 20. Above it
				// and over 25, throttle drops by 50*dt (1 at dt 0.02); otherwise it rises.
				if(dist2next < 40 && Mathf.Abs(_playerData.nextDIR) > 40 )
				{
					if(forwardSpeed >( 50* (dist2next/35) ) )
					{
						if(forwardSpeed > 25)
							motorInput -= Time.deltaTime*50;
						else
							motorInput+= Time.deltaTime*50;
					}
				
					// Inside 20 units the AI starts aiming at the waypoint after.
					if(dist2next < 20)
						point = transform.InverseTransformPoint(new Vector3(_playerData.NextWaypoint.position.x, transform.position.y, _playerData.NextWaypoint.position.z));
				
				}
					
				motorInput = Mathf.Clamp(motorInput,-1,1);
			
					// x over distance is the sine of the bearing. An offset over 7 adds a push
					// toward the waypoint that grows with speed.
					steeringInput= point.x / point.magnitude;
			
					if(Mathf.Abs(point.x) > 7)
					{
						steeringInput+= ((point.x / Mathf.Abs(point.x)) * Time.deltaTime * forwardSpeed);
					}
			
			// rays to detect stuff from..
			
			d1=0;
			d2=0;
	
			float _forwardSpeed = forwardSpeed;
			
			// Clamping keeps the feeler length at least 4 when reversing.
			if(_forwardSpeed < 0)
				_forwardSpeed = 0;
			
			//Detect the walls
			RaycastHit hit;
			hit = new RaycastHit();
			// Feelers start 1 unit to either side, 0.5 up and 2 ahead, and cast forward against
			// layer 10 only. Their length is 4 + speed/2, e.g. 14 at speed 20.
			if(Physics.Raycast(transform.position - (transform.right * 1) + (transform.up * 0.5f) + (transform.forward * 2), transform.forward, out hit, 4.0f + _forwardSpeed/2,1<<10))
			{
			
				d2 = Vector3.Distance(transform.position - (transform.right * 1) + (transform.up * 0.5f) + (transform.forward * 2),hit.point);
			}
			
			RaycastHit hit2;
			hit2 = new RaycastHit();
			if(Physics.Raycast(transform.position + (transform.right * 1) + (transform.up * 0.5f) + (transform.forward * 2), transform.forward, out hit2, 4.0f + _forwardSpeed/2,1<<10))
			{
			
				d1 = Vector3.Distance(transform.position + (transform.right * 1) + (transform.up * 0.5f) + (transform.forward * 2),hit2.point);
			}
			
			//Collisions here
			if(d1 >0 || d2 > 0)
			{
				if(forwardSpeed > 10)
					motorInput=-1;
				else if(forwardSpeed < 1)
				{
					// Near standstill the AI reverses when neither reading exceeds 10. A feeler
					// with no hit reads 0, so one close hit is enough.
					if(d1 < 10 && d2 < 10)
						motorInput=-1;
				}
			}
			
			// Reversing flips the steering so the car still turns toward the target.
			if(forwardSpeed < 0)
				steeringInput*=-1;
			
			steeringInput= Mathf.Clamp(steeringInput,-1.0f,1.0f);
			
				if(!dead)
				{
					// For AI cars this counts any slow stretch, tipped or not. It shares the
					// counter with the tilt check in FixedUpdate.
					if(forwardSpeed < 2.5f )
					{
						
						timeSpentInBug += Time.deltaTime;
						
						if(timeSpentInBug > 2.5f)
						{
							resetOnTrack();
							timeSpentInBug = 0;
						}
						
					}
					else
					{
						timeSpentInBug = 0;
					}
				}
			
			}
	}
	
	public void OnDrawGizmos()
	{
		
			// Red lines show the feelers that hit something in the last AI update.
			Gizmos.color = Color.red;
			
			if (d1 > 0)
				Gizmos.DrawLine(transform.position + (transform.right * 1) + (transform.up * 0.5f) + (transform.forward * 2) ,transform.position + (transform.right * 1) + (transform.up * 0.5f) + (transform.forward * d1));
			
			if (d2 > 0)
				Gizmos.DrawLine(transform.position - (transform.right * 1) + (transform.up * 0.5f) + (transform.forward * 2) ,transform.position - (transform.right * 1) + (transform.up * 0.5f) + (transform.forward * d2));
		
	}
	
	
	private void UpdatenitroFlames()
	{
		
		
					// Each frame the two flames spin by the same random angle in opposite
					// directions and get separate random size jitter between 0.9 and 1.2.
					float randomAngle = UnityEngine.Random.Range(0,360);
			
				float sizeX = UnityEngine.Random.Range(0.9f,1.2f);
				float sizeY = UnityEngine.Random.Range(0.9f,1.2f);
				
				
				_nitroFlame1.Rotate(randomAngle,0.0f,0.0f);		
				_nitroFlame2.Rotate(-randomAngle,0.0f,0.0f);
				
				
				// The base size (4, 2, 2) times _nitroUsing, so the flames vanish when no nitro is
				// used.
				_nitroFlame1.localScale = (new Vector3(4.0f,2.0f,2.0f) * _nitroUsing * sizeX);
				_nitroFlame2.localScale = (new Vector3(4.0f,2.0f,2.0f) * _nitroUsing * sizeY);	
	}
	
	
}
