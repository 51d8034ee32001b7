/*
 * Aims a turret at a ship chosen by distance from every rigidbody in the scene, and fires plasma
 * bolts from its cannons in turn. Each frame it turns toward the destination and searches again
 * when it has none or the target is beyond attackDist. It fires once the aim lies within maxAngle
 * and the cooldown has passed.
 */
using UnityEngine;

public class Turret : MonoBehaviour {
	public GameObject[] cannons;
	public GameObject plasmaBolt;
	/// <summary>
	/// Index into cannons of the barrel that fires next.
	/// </summary>
	private int cInt;
	
	public float plasmaSpeed = 30;
	
	public float attackDist = 20;
	public float rotateSpeed = 4;
	
	public float maxAngle = .25f;
	
	public float fireRate = 1;
	/// <summary>
	/// Earliest Time.time at which a shot may fire, so there is no shot before 1.5 seconds.
	/// </summary>
	private float nextFire = 1.5F;
	
	public bool advancedTargeting = false;
	
	public Transform empire;
	public GameObject home;
	
	private Transform destination;
	/// <summary>
	/// The first search uses only the empire set in the inspector. Without one, the turret takes
	/// the last Empire-tagged object named Unaligned.
	/// </summary>
	void Awake() {
		NewTarget();
		if(empire == null) {
			GameObject[] empires = GameObject.FindGameObjectsWithTag("Empire");
			foreach(GameObject emp in empires) {
				if(emp.name == "Unaligned") {
					empire = emp.transform;
				}
			}
		}
	}
	// Update is called once per frame
	void Update () {
		// A turret parented to a SpaceVehicle takes that vehicle's empire every frame.
		if(transform.parent && transform.parent.GetComponent(typeof(SpaceVehicle))) {
			empire = (transform.parent.GetComponent(typeof(SpaceVehicle)) as SpaceVehicle).empire;
		}
		if(destination != null) {
			Follow(destination);
			float dist = Vector3.Distance(transform.position,destination.position);
			if(dist > attackDist) {
				NewTarget();
			}
			else if(dist <= attackDist && Time.time >= nextFire) {
				if(advancedTargeting == true) {
					// Bolt travel time is distance over speed, so 20 units at 30 per second gives
					// about 0.67 seconds, and the aim point moves ahead by velocity times that.
					float bTime = dist / plasmaSpeed;
					Vector3 predictVec = destination.position + destination.rigidbody.velocity * (bTime);
					Vector3 normVec = Vector3.Normalize(predictVec - cannons[cInt].transform.position);
					// The cone is 60 percent of maxAngle, so 0.25 becomes 0.15 degrees.
					if(Vector3.Angle(normVec,transform.forward) <= maxAngle * .6F) {
						PrimaryFire(normVec);
					}
				}
				else {
					if(Vector3.Angle(destination.position - transform.position,transform.forward) <= maxAngle) {
						Vector3 normVec = Vector3.Normalize(destination.position - cannons[cInt].transform.position);
						PrimaryFire(normVec);
					}
				}
			}
		}
		else {
			NewTarget();
		}
	}
	
	void PrimaryFire(Vector3 direction) {
		GameObject plasma = (GameObject)Instantiate(plasmaBolt,cannons[cInt].transform.position,Quaternion.LookRotation(transform.forward));
		plasma.name = plasmaBolt.name;
		nextFire = Time.time + fireRate;
		
		// Ignoring the turret's own child colliders keeps the bolt from hitting its shooter.
		if(transform.GetComponentInChildren(typeof(Collider))) {
			Component[] colliders = GetComponentsInChildren(typeof(Collider));
			foreach(Collider col in colliders) {
				Physics.IgnoreCollision(plasma.collider,col);
			}
		}
		// VelocityChange ignores bolt mass, so the normalized direction yields plasmaSpeed.
		plasma.rigidbody.AddForce(direction * plasmaSpeed,ForceMode.VelocityChange);
		nextFire = Time.time + fireRate;
		
		// With three cannons, firing cycles through indices 0, 1, 2, 0.
		if(cInt == cannons.Length - 1) {
			cInt = 0;
		}
		else {
			cInt++;
		}
	}
	void NewTarget() {
		var objects = FindObjectsOfType(typeof(Rigidbody));
		GameObject closestTarget = null;
		float closestTargetDistance = Mathf.Infinity;
		float targetDistance = Mathf.Infinity;
		// Only Ship-tagged rigidbodies get a distance. An Unaligned turret counts ships with
		// another home; otherwise only ships whose empire is in warringEmpires count. With no
		// empire, every ship counts.
		foreach(Rigidbody entity in objects) {
			if(entity.tag == "Ship" && empire != null) {
				if((entity.GetComponent(typeof(SpaceVehicle)) as SpaceVehicle).home != home &&  empire.name == "Unaligned" ) {
					targetDistance = Vector3.Distance(transform.position,entity.transform.position);
					
				}
				else if((entity.GetComponent(typeof(SpaceVehicle)) as SpaceVehicle).empire != empire && empire){
					if(((empire.GetComponent(typeof(Empire)) as Empire).warringEmpires) != null) {
						GameObject[] empires = (empire.GetComponent(typeof(Empire)) as Empire).warringEmpires;
						foreach(GameObject emp in empires) {
							if((entity.GetComponent(typeof(SpaceVehicle)) as SpaceVehicle).empire == emp.transform) {
								targetDistance = Vector3.Distance(transform.position,entity.transform.position);
							}
						}
					}
				}
			}
			else if(entity.tag == "Ship") {
				targetDistance = Vector3.Distance(transform.position,entity.transform.position);
			}
			if(targetDistance < closestTargetDistance) {
				closestTarget = entity.gameObject;
				closestTargetDistance = targetDistance;
			}
		}
		// If nothing qualified, destination keeps its old value, and a null one makes Update
		// search again.
		if(closestTarget) {
			destination = closestTarget.transform;
			closestTarget = null;
		}
	}
	
	void Follow(Transform target) {
		// Each frame turns a fraction rotateSpeed times deltaTime of the remaining angle, so 4
		// times 0.02 gives 0.08.
		transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(target.transform.position - transform.position),rotateSpeed * Time.deltaTime);
	}
}
