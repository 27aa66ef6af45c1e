using System;
using UnityEngine;

[Serializable]
public class MWheel : MonoBehaviour {
	
	public float mass;
	public float wheelRadius;
	public float suspensionRange;
	public float suspensionForce;
	public float suspensionDamp;
	
	public float compressionFrictionFactor;
	
	public float sidewaysFriction;
	public float sidewaysDamp;
	public float sidewaysSlipVelocity;
	public float sidewaysSlipForce;
	public float sidewaysSlipFriction;
	public float sidewaysStiffnessFactor;
	
	
	public float forwardFriction;
	public float forwardSlipVelocity;
	public float forwardSlipForce;
	public float forwardSlipFriction;
	public float forwardStiffnessFactor;
	
	public float slopeReduce;
	
	public float frictionSmoothing;
	
	private  RaycastHit hit;
	private Rigidbody parent;
	private Transform graphic;
	private float wheelCircumference;
	public float usedSideFriction;
	private float usedForwardFriction;
	public  float sideSlip;
	public float forwardSlip;
	
	public MCar car;
	
	public bool driven = false;
	public float speed = 0;
	public bool brake = false;
	public bool skidbrake = false;
	public float positionSmoothing;
	public string debugDisplay;
	
	
	public float sidewaysDifference;
	public LayerMask raycastLayers;
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	public void Start() {
		
	    raycastLayers = 1<<2 | 1<<3;
		
		parent = transform.root.rigidbody;
		graphic = transform.FindChild("Graphics");
		wheelCircumference = wheelRadius * Mathf.PI * 2;
		 
	}
	
	/// <summary>
	/// Called by the car every physics step to apply the wheel forces and visualize the wheels.
	/// </summary>
	public void CarUpdate() {
		
		/// these are important variables w/c are used to smooth the movement of the wheel on the heightmap, giving much nicer riding on top
		/// of the terrains.
		Vector3 pos = graphic.transform.position;
		float graphicY = pos.y; // graphicY is the height of the graphic
		Vector3 cast = transform.TransformDirection(Vector3.down); // this is the direction of the raycast
		hit = new RaycastHit(); // this is the hit of the raycast
		
		if (Physics.Raycast(transform.position, cast, out hit, suspensionRange + wheelRadius, Globals._GroundLayer)) {
			// this raycast is for the graphics, and for adapting the wheel movement to the terrains height.
			
			Vector3 localVelocity = transform.InverseTransformDirection(parent.GetPointVelocity(hit.point));
			float compression = hit.distance / (suspensionRange + wheelRadius);
			compression = (1 - compression);
			
			Vector3 up = -cast * compression * suspensionForce;
			Vector3 wheelVelocity = localVelocity;
			wheelVelocity.z = 0;
			wheelVelocity.x = 0;
			
			Vector3 damp = transform.TransformDirection(wheelVelocity) * (suspensionDamp * -1);
			
			float forwardDifference = localVelocity.z - speed;
			
			float targetForwardFriction = Mathf.Lerp(forwardFriction, forwardSlipFriction, forwardSlip * forwardSlip);
			
			float steerFriction = Mathf.Lerp(targetForwardFriction,targetForwardFriction * compression * 1.0f,compressionFrictionFactor);
			steerFriction *= (hit.collider.material.dynamicFriction);
			
			usedForwardFriction = frictionSmoothing <= 0 ? steerFriction : Mathf.Lerp(usedForwardFriction, steerFriction, Time.fixedDeltaTime / frictionSmoothing);
			Vector3 steer = transform.TransformDirection(new Vector3(0, 0, forwardDifference * -1)) * usedForwardFriction;
			
			forwardSlip = Mathf.Lerp(steer.magnitude / forwardSlipForce, forwardDifference / forwardSlipVelocity, forwardStiffnessFactor);
			
			sidewaysDifference = localVelocity.x;
			
			float targetSideFriction = Mathf.Lerp(sidewaysFriction, sidewaysSlipFriction, sideSlip * sideSlip);
			
			float targetFriction = Mathf.Lerp(targetSideFriction,targetSideFriction * compression * 1.0f,compressionFrictionFactor);
			
			usedSideFriction = frictionSmoothing <= 0 ? targetFriction : Mathf.Lerp(usedSideFriction, targetFriction, Time.fixedDeltaTime / frictionSmoothing);
			Vector3 side = transform.TransformDirection(new Vector3(sidewaysDifference * -1, 0, 0)) * usedSideFriction;
					
			sideSlip = Mathf.Lerp(side.magnitude / sidewaysSlipForce, Mathf.Abs(sidewaysDifference) * -1 / sidewaysSlipVelocity, sidewaysStiffnessFactor);
			
			wheelVelocity = localVelocity;
			wheelVelocity.z = 0;
			wheelVelocity.y = 0;
			
			Vector3 sidedamp =  transform.TransformDirection(wheelVelocity) * (sidewaysDamp * -1);
			slopeReduce = 1 - Vector3.Angle(Vector3.up, hit.normal) / 60;
			
			
			Vector3 forcewheel = up + damp + (steer * slopeReduce)  + side + sidedamp;
			
			
			parent.AddForceAtPosition(forcewheel/10,hit.point, ForceMode.Acceleration);
			
			if(car.dead)
			{
				parent.AddForceAtPosition(-steer/10,hit.point, ForceMode.Acceleration);
			}
			
			if (hit.rigidbody) {
				hit.rigidbody.AddForceAtPosition(((forcewheel / 60) * -1), hit.point, ForceMode.Acceleration);
			}
			
			if (driven) {
				car.AddForceOnMotor(forwardDifference * usedForwardFriction * Time.fixedDeltaTime);
			} else {
				speed = speed + forwardDifference;
			}
	
			graphic.position = transform.position + (cast * (hit.distance - wheelRadius));
		} else {
			graphic.position = transform.position + (cast * suspensionRange);
		}
		float newGraphicY = graphicY + ((graphic.position.y - graphicY) * 0.2f);
		
		Vector3 graphPos =graphic.position;
		
		graphPos.y= newGraphicY;
		
		graphic.position = graphPos;
		
		/// this is for rotating the graphic of the wheel according to speed
		graphic.transform.Rotate((360 * (speed / wheelCircumference)) * Time.fixedDeltaTime, 0, 0); 
		
		/// this is for the tire smoke, and tire sound.
		if (isGrounded() && (Mathf.Abs(sideSlip) > 2.5f || forwardSlip > 1.5f)) {
			car.shootSmoke(hit.point);
		}
		
	}
	
	
	public bool isGrounded() {
		
		return hit.collider != null;
		
	}
	public bool isNonInvisGrounded()
	 {		 
		return (hit.collider != null && hit.collider.gameObject.layer != 16);		 		 	 
	 }
	 
	
	public RaycastHit getHitInfo() {
		
		return hit;
		
	}
	
}
