/*
 * Mounted weapon that, once its fire interval has passed, scans every rigidbody for the nearest
 * hostile ship within its range and firing cone and shoots a projectile at it. Update waits on
 * lastFire, Scan sets enemy, and Fire spawns the shot and restarts the interval; hostility depends
 * on the empire set through SetEmpire, and lead aiming on SetAT.
 */
using UnityEngine;

[System.Serializable]
public class Weapon : MonoBehaviour {
	
	private GameObject enemy;
	public GameObject projectile;
	public float fireRate=0.5f;
	public float fireSpeed= 10;
	public float fireRadius = 10;
	/// <summary>
	/// Starts at negative infinity so the first scan happens on the first frame.
	/// </summary>
	private float lastFire = Mathf.NegativeInfinity;
	public float fireAngle=30;
	
	/// <summary>
	/// Null until SetEmpire is called, and while it is null Scan finds no target.
	/// </summary>
	private Transform empire;
	private bool advancedTargeting;
	
	public AudioClip sound;
	
	public GameObject ship; // gameobject of the vehicle on which the laser is affixed
	
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
		
		// lastFire changes only when a shot is fired, so with no target Scan runs every frame.
		if(Time.time >= lastFire + fireRate){
			Scan();
			if(enemy != null){
				Fire();
			}
		}
	}
	
	public virtual void Scan(){
		Rigidbody[] objects= (Rigidbody[])FindObjectsOfType(typeof(Rigidbody));
		
		GameObject best = null;
		float bestDistance= Mathf.Infinity;
		float tempDistance = Mathf.Infinity;
		enemy= null;
		foreach(Rigidbody r in objects){
			tempDistance = Mathf.Infinity;
			if(r.tag == "Ship" && empire != null ){
				if(!r.GetComponent(typeof(SpaceVehicle))){
					continue;
				}
				// An Unaligned weapon treats any ship whose home differs from its own ship's home
				// as hostile; otherwise only ships of a warring empire count.
				if(empire.name == "Unaligned" && ((SpaceVehicle)r.GetComponent(typeof(SpaceVehicle))).home != ((SpaceVehicle)ship.GetComponent(typeof(SpaceVehicle))).home){
					tempDistance= (Vector3.Distance(transform.position, r.transform.position));
				} else if(((SpaceVehicle)r.GetComponent(typeof(SpaceVehicle))).empire != empire && empire && ((Empire)empire.GetComponent(typeof(Empire))).warringEmpires != null){
					GameObject[] warEmpires= ((Empire)empire.GetComponent(typeof(Empire))).warringEmpires;
					foreach(GameObject warEmpire in warEmpires){
						if(((SpaceVehicle)r.GetComponent(typeof(SpaceVehicle))).empire == warEmpire.transform){
							tempDistance= (Vector3.Distance(transform.position, r.transform.position));
						}
					}
				}
			}
			// Only a hostile ship has a finite tempDistance, so no other body can be picked.
			if(tempDistance < bestDistance && tempDistance <= fireRadius && !(Vector3.Angle(r.transform.position - transform.position, transform.forward)> fireAngle) ){ // AND facing roughly at the object
				best= r.gameObject;
				bestDistance= tempDistance;
			}
		}
		
		if(best != null){
			enemy=best;
		}else{
			enemy=null;
		}
	}
	
	public virtual void Fire(){
		Vector3 direction= transform.forward;
		
		if(advancedTargeting==true){ // if set, calculate predicted target and fires from director rather than cockpit
			// Lead aiming, e.g. a target 20 away at fireSpeed 10 takes 2 s to reach, so a target
			// moving at 3 units/s is aimed 6 units ahead.
			float distance = Vector3.Distance(transform.position, enemy.transform.position);
			float projectileTravelTime = distance / fireSpeed;
			
			Vector3 futurePos = enemy.transform.position + (((Rigidbody)enemy.GetComponent(typeof(Rigidbody))).velocity * projectileTravelTime); 
			
			
			direction = Vector3.Normalize(futurePos - transform.position);
			
		}
		
		// The projectile faces the aim direction and gains fireSpeed of velocity along it whatever
		// its mass.
		GameObject clone = (GameObject)Instantiate(projectile, transform.position, Quaternion.LookRotation(direction));
		clone.name= projectile.name;
		clone.rigidbody.AddForce(direction*fireSpeed, ForceMode.VelocityChange);
		
		if(sound){
			audio.PlayOneShot(sound);
		}
		
		lastFire=Time.time;
	}
	
	public virtual void SetEmpire(Transform t){
		empire=t;
	}
	
	public virtual void SetAT(bool @bool){
		advancedTargeting=@bool;
	}
	
}
