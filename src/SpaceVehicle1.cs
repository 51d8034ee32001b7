/*
 * Drives an AI ship that moves between exploring, mining asteroids, attacking ships and carrying
 * metal home, with the choice made anew each frame in Update. The objective1 field holds the
 * current state between frames. Update first picks the state from cargo level and the distance to
 * destination, then runs that state's behaviour. The behaviours use Thrust, ThrustOff and Follow
 * to move, NewTarget to pick destination, and PrimaryFire or SecondaryFire to shoot. Metal moves
 * through Res components, from asteroid to ship and from ship to home, and each Update ends by
 * pushing the ship away from nearby gravity bodies and other ships.
 */
using UnityEngine;

[System.Serializable]
public class SpaceVehicle1 : MonoBehaviour {

	/// <summary>
	/// Base that receives mined metal; when null, Update looks it up again from the empire's
	/// ManufactureShips child.
	/// </summary>
	public GameObject home;
	/// <summary>
	/// Current behaviour state, reassigned only by Update's target check, its behaviour branches or
	/// DistressCall.
	/// </summary>
	Objective1 objective1;

	public GameObject[] thrusters;
	/// <summary>
	/// Thrust multiplies this by the body's mass, so mass cancels and the same value gives the same
	/// acceleration on light and heavy ships.
	/// </summary>
	public float thrustForce=20;
	public float maxThrust=20;

	/// <summary>
	/// Speed cap checked before thrusting, except on the flight home, which thrusts with no cap.
	/// </summary>
	public float maxSpeed=30;

	public float rotateSpeed=4;
	Vector3 thrustDir;

	Transform destination;
	UnityScript.Lang.Array objective1s= new UnityScript.Lang.Array();
	/// <summary>
	/// A destination within this range becomes a mine or attack objective; a mining target beyond
	/// it sends the ship exploring or home.
	/// </summary>
	public float travelDist=175;
	/// <summary>
	/// DistressCall ignores enemies farther away than this.
	/// </summary>
	public float helpDist=250;
	public float reportDist=175;
	/// <summary>
	/// Set once the current attack target has been broadcast; NewTarget clears it.
	/// </summary>
	bool reported;

	public float mineDist= 5;
	public float mineSpeed=10;
	/// <summary>
	/// Used both as the length of the forward raycast that detects home and as the distance within
	/// which cargo is unloaded.
	/// </summary>
	public float dockDist=12.5f;
	public bool mining=true;

	/// <summary>
	/// Saved in Start so that Thrust can restore drag after ThrustOff has raised it to 2.
	/// </summary>
	float initDrag;
	float initAngDrag;

	public GameObject cannon;
	public GameObject plasmaBolt;
	public AudioClip primarySound;
	public float attackDist=20;
	public float fireRate=1;
	public float plasmaSpeed=30;
	public GameObject secondary;
	public float secondarySpeed=30;
	public GameObject[] secondaries;
	/// <summary>
	/// Index of the next secondary mount; SecondaryFire moves it round-robin.
	/// </summary>
	int sec;
	public bool secondaryAdvanced=false;
	public AudioClip secondarySound;
	public float attackDist2=20;
	public float fireRate2=0.3f;
	/// <summary>
	/// Both timers start at 1.5, so neither weapon fires before Time.time reaches 1.5 seconds.
	/// </summary>
	float nextFire=1.5f;
	float nextFire2=1.5f;
	public bool advancedTargeting;

	public LineRenderer lineRenderer;

	public float objAvoidDist=2.5f;
	public float maxAvoid = 2000;
	float objAvoid = 100;
	public float avoidCalcRadius = 0.5f;


	public Transform empire;
	/// <summary>
	/// Firing cone in degrees for plain primary fire; advanced aiming narrows it by atAngleMod,
	/// e.g. 10 * 0.35 = 3.5 degrees.
	/// </summary>
	public float maxAngle = 10;
	public float atAngleMod = 0.35f;
	/// <summary>
	/// Cone for secondary fire; advanced secondary aiming uses 45% of it, i.e. 9 degrees at the
	/// default 20.
	/// </summary>
	public float maxAngle2 = 20;
	
	
	/// <summary>
	/// Starts in the explore state with the thrusters dark and the mining beam hidden; the drag
	/// values saved here are what Thrust restores.
	/// </summary>
	public virtual void Start() {
		foreach(GameObject g in thrusters){
			g.transform.particleSystem.enableEmission=false;
		}
		if(gameObject.GetComponent(typeof(LineRenderer))){
			lineRenderer= (LineRenderer)gameObject.GetComponent(typeof(LineRenderer));
			lineRenderer.enabled=false;
		}
		objective1= Objective1.explore;
		initDrag = rigidbody.drag;
		initAngDrag= rigidbody.angularDrag;
	}
	
	public virtual void Update()
	{
		
		// With no home, an aligned empire supplies one from its ManufactureShips child; an
		// Unaligned empire, or one without that child, makes the ship broadcast Death to itself
		// and its children.
		if(home == null){
			if(empire.name != "Unaligned"  && empire.GetComponentInChildren(typeof(ManufactureShips))){
				home = ((ManufactureShips)empire.GetComponentInChildren(typeof(ManufactureShips))).gameObject;
			}else{
				gameObject.BroadcastMessage("Death", SendMessageOptions.DontRequireReceiver);
			}
		} else if(empire == null){
			empire= ((Planet)home.GetComponent(typeof(Planet))).empire;
		}
		
		// changing target
		float destDistance=0;
		// Full cargo takes priority over everything, including an attack in progress.
		if(((Res)gameObject.GetComponent(typeof(Res))).metal >= ((Res)gameObject.GetComponent(typeof(Res))).maxMetal){ // full of stuff, go back to get new stuff
			objective1= Objective1.gohome; 
		}else if(destination == null){ // wait for enemies or new stuff to mine appear
			destination=null;
			objective1= Objective1.explore;
		}else if(destination != null){
			// A destination beyond travelDist keeps the earlier objective, so a ship sent to
			// attack by DistressCall keeps chasing at long range.
			destDistance= Vector3.Distance(transform.position, destination.position);
			
			if(destDistance <= travelDist && destination.tag == "Asteroid"){
				objective1= Objective1.mine;
			}
			
			if(destination.tag == "Ship" && destDistance <= travelDist){ 
				objective1= Objective1.attack;
			}
		}
		
		// behaviors
		if(objective1 == Objective1.attack && destination != null){
			// approach functions
			Follow(destination);
			if(rigidbody.velocity.magnitude < maxSpeed)
			Thrust(thrustForce);
			
			// Each target is broadcast to the empire as DCall at most once, until NewTarget picks
			// a new one and clears reported.
			if(destDistance <= reportDist && !reported){
				empire.gameObject.BroadcastMessage("DCall", destination);
				reported=true;
			} // when get within combat range start firing
			
			// primary fire
			if(destDistance <= attackDist && Time.time >= nextFire){
				// Leads the target: travel time is distance over bolt speed, e.g. 15 / 30 = 0.5 s,
				// so a target moving at 4 units/s is aimed 2 units ahead. The shot is fired only
				// if that lead direction lies within maxAngle*atAngleMod of the cannon's facing.
				if(advancedTargeting){
					// aim at predicted location of target
					float projectileTravelTime = destDistance / plasmaSpeed;
					
					Vector3 futurePos = destination.position + (((Rigidbody)destination.GetComponent(typeof(Rigidbody))).velocity * projectileTravelTime); 
					
					Vector3 direction = Vector3.Normalize(futurePos - cannon.transform.position);
					
					// check if aiming at predicted location is close enough to actual orientation
					if(Mathf.Abs(Vector3.Angle(direction, cannon.transform.forward)) <= maxAngle*atAngleMod){
						PrimaryFire(direction);
					}
				}else{
					// Without lead aiming, the ship's nose must point within maxAngle of the
					// target, and the bolt flies straight ahead.
					if(Mathf.Abs(Vector3.Angle(destination.position - transform.position, transform.forward)) <= maxAngle){
						PrimaryFire(transform.forward);
					}
				}
			}
			
			// secondary fire
			if(secondary && destDistance <= attackDist2 && Time.time >= nextFire2){
				if(secondaryAdvanced){
					// aim at predicted location of target
					float projectileTravelTime = destDistance / secondarySpeed;
					
					
					Vector3 futurePos = destination.position + (((Rigidbody)destination.GetComponent(typeof(Rigidbody))).velocity * projectileTravelTime); 
					
					Vector3 direction = Vector3.Normalize(futurePos - secondaries[sec].transform.position);
					
					// check if aiming at predicted location is close enough to actual orientation
					GameObject mount= secondaries[sec];
					if(Mathf.Abs(Vector3.Angle(direction, mount.transform.forward)) <= maxAngle2*0.45f){
						SecondaryFire(direction);
					}
				}else{
					if(Mathf.Abs(Vector3.Angle(destination.position - transform.position, transform.forward)) <= maxAngle2){
						SecondaryFire(transform.forward);
					}
				}
			}
			
			// mining
		}else if(objective1 == Objective1.mine){ // mine always is towards an asteroid
			// The approach band runs from mineDist-0.65 to travelDist. It is tested first, so
			// extraction in the next branch only starts once the ship is closer than mineDist-0.65
			// (4.35 at the default 5).
			if(destDistance <= travelDist && destDistance > mineDist-0.65f){
				lineRenderer.enabled=false;
				
				Follow(destination); 
				// Full thrust while farther than mineDist+3.25 (8.25 by default), then 60% thrust
				// to ease in.
				if(rigidbody.velocity.magnitude < maxSpeed && !(destDistance <= mineDist+3.25f)){
					Thrust(thrustForce); // approach asteroid
				}else if(rigidbody.velocity.magnitude < maxSpeed && !(destDistance > mineDist+3.25f)){
					Thrust(0.6f*thrustForce);
				}
				
			}else if(destDistance <= mineDist){
				// ThrustOff raises drag so the ship settles near the asteroid.
				ThrustOff();
				
				// Extraction continues while the asteroid has metal and the hold has room.
				if(((Res)destination.GetComponent(typeof(Res))).metal > 0 && ((Res)transform.GetComponent(typeof(Res))).metal < ((Res)transform.GetComponent(typeof(Res))).maxMetal){
					Follow(destination);
					
					// The transfer scales with deltaTime, e.g. 10 * 0.02 s = 0.2 metal moved per
					// frame. Nothing limits it to what the asteroid still holds, so the asteroid's
					// metal can end up below zero, and the depleted branch then treats it as
					// empty.
					float minedAmount = mineSpeed * Time.deltaTime;
					
					((Res)transform.GetComponent(typeof(Res))).metal= ((Res)transform.GetComponent(typeof(Res))).metal + minedAmount;
					
					((Res)destination.GetComponent(typeof(Res))).metal= ((Res)destination.GetComponent(typeof(Res))).metal - minedAmount;
					
					
				
				//other mining functions
				lineRenderer.enabled=true;
				// The beam runs from the cannon to the asteroid while extracting; the audio check
				// at the end of Update follows this beam.
				lineRenderer.SetPosition(0, cannon.transform.position);
				lineRenderer.SetPosition(1, destination.transform.position);
				}else if(((Res)transform.GetComponent(typeof(Res))).metal >= ((Res)transform.GetComponent(typeof(Res))).maxMetal){ // fill up on metal
					((Res)transform.GetComponent(typeof(Res))).metal= ((Res)transform.GetComponent(typeof(Res))).maxMetal;
					objective1= Objective1.gohome;
				}else if(((Res)destination.GetComponent(typeof(Res))).metal <= 0){
					// A depleted asteroid is destroyed, and the ship goes back to exploring, or
					// heads home if it is already full.
					Destroy(destination.gameObject);
					destination=null;
					lineRenderer.enabled=false;
					if(((Res)gameObject.GetComponent(typeof(Res))).metal >= ((Res)gameObject.GetComponent(typeof(Res))).maxMetal){ // full of stuff, go back to get new stuff
						objective1= Objective1.gohome; 
					}else{
						objective1= Objective1.explore;
					}
				}
			}else if(destDistance > travelDist){ // goes too far away from asteroid for some reason, find new asteroid
				if(((Res)gameObject.GetComponent(typeof(Res))).metal < ((Res)gameObject.GetComponent(typeof(Res))).maxMetal){
					objective1= Objective1.explore;
				}else{
					objective1= Objective1.gohome;
				}
			}
			
			// Hides the beam whenever the ship is outside mining range, whichever branch ran.
			if(destDistance > mineDist){
				lineRenderer.enabled=false;
			}
			// go home
		}else if(objective1 == Objective1.gohome && home != null){
			float homeDist= Vector3.Distance(transform.position, home.transform.position);
			RaycastHit hit=new RaycastHit();
			// Docks when a forward raycast of length dockDist hits home itself; all carried metal
			// is added to home's Res and the ship's own metal is set to zero.
			if (Physics.Raycast (transform.position, transform.forward, out hit, dockDist) && hit.transform.gameObject == home){
				if(((Res)transform.GetComponent(typeof(Res))).metal >= 0){
					((Res)home.GetComponent(typeof(Res))).metal= ((Res)home.GetComponent(typeof(Res))).metal + ((Res)transform.GetComponent(typeof(Res))).metal;
					((Res)transform.GetComponent(typeof(Res))).metal=0;
				}
				ThrustOff();
				
			}else if(homeDist > dockDist-0.3f){
				lineRenderer.enabled=false;
				Thrust(thrustForce);
				Follow(home.transform);
			}else if(((Res)transform.GetComponent(typeof(Res))).metal == 0){
				objective1= Objective1.explore;
			}else if(((Res)transform.GetComponent(typeof(Res))).metal > 0 && homeDist <= dockDist){ // end of journey
				if(((Res)transform.GetComponent(typeof(Res))).metal >= 0){
					((Res)home.GetComponent(typeof(Res))).metal= ((Res)home.GetComponent(typeof(Res))).metal + ((Res)transform.GetComponent(typeof(Res))).metal;
					((Res)transform.GetComponent(typeof(Res))).metal=0;
				}
				ThrustOff();
			}
		// explore			
		}else if(objective1 == Objective1.explore){
			// NewTarget runs every frame while exploring, so the choice keeps following whichever
			// body currently has the lowest weighted distance.
			NewTarget();
			if(rigidbody.velocity.magnitude < maxSpeed)
			Thrust(thrustForce);
		}
		
		// Mining audio follows the beam: it plays while the beam shows and stops when it is
		// hidden.
		if(lineRenderer != null && lineRenderer.enabled && !audio.isPlaying){
			audio.Play();
		}
		if(lineRenderer != null && lineRenderer.enabled == false){
			audio.Stop();
		}
		// The avoidance sphere scales with the ship's x scale and runs whatever the objective; a
		// paused game (timeScale 0) adds no force.
		foreach(Collider c in Physics.OverlapSphere(transform.position, objAvoidDist*transform.localScale.x)){
			if (c == null) {
				continue;
			}
			if(((Gravity)c.GetComponent(typeof(Gravity))) && Time.timeScale > 0){
				Vector3 closestPoint= c.ClosestPointOnBounds(transform.position);
				// thirdPoint is a margin of scale*avoidCalcRadius along the line to the obstacle,
				// so distVector is that line shortened by the margin; results within 0.01 of zero
				// apply no force.
				Vector3 thirdPoint = Vector3.Normalize(closestPoint - transform.position)*transform.localScale.x*avoidCalcRadius;
				float dist= Vector3.Distance(closestPoint, transform.position);
				Vector3 distVector = closestPoint - transform.position - thirdPoint;
				if(distVector.magnitude > 0.01){
					// Gravity-like push of 0.8*m1*m2/dist², capped at maxAvoid*mass for asteroids
					// and at half that for other gravity bodies; e.g. mass 1 and maxAvoid 2000
					// give caps of 2000 and 1000.
					float force = (0.8f*transform.rigidbody.mass*c.rigidbody.mass/(Mathf.Pow(dist,2)));
					if(force > maxAvoid/2*rigidbody.mass && c.tag != "Asteroid"){
						force = maxAvoid/2*rigidbody.mass;
					}else if(force > maxAvoid*rigidbody.mass){
						force = maxAvoid*rigidbody.mass;
					}
					rigidbody.AddForce(distVector.normalized*-force);
				}
			}
			// Other ships push by (500*mass+300)/dist², e.g. mass 1 at distance 2 gives 800/4 =
			// 200, capped at maxAvoid*mass; the ship's own colliders are skipped.
			if(c.tag == "Ship" && Time.timeScale > 0 && c.gameObject != gameObject){
				Vector3 closestPoint = c.ClosestPointOnBounds(transform.position);
				Vector3 thirdPoint = Vector3.Normalize(closestPoint - transform.position)*transform.localScale.x*avoidCalcRadius;
				float dist = Vector3.Distance(closestPoint, transform.position);
				Vector3 distVector = closestPoint - transform.position - thirdPoint;
				if(distVector.magnitude > 0.01){
					float force = (500*transform.rigidbody.mass+300)/Mathf.Pow(dist,2);
					if(force > maxAvoid*rigidbody.mass){
						force = maxAvoid*rigidbody.mass;
					}
					rigidbody.AddForce(distVector.normalized*-force);
				}
			}
		}
	}
	
	/// <summary>
	/// Restores the drag saved in Start and lights the thrusters; the push is force * mass * x
	/// scale * deltaTime, e.g. 20*2*1*0.02 = 0.8 for a ship of mass 2.
	/// </summary>
	public virtual void Thrust(float force){
		rigidbody.drag=initDrag;
		rigidbody.angularDrag=initAngDrag;
		foreach(GameObject g in thrusters){
			g.transform.particleSystem.enableEmission=true;
		}
		Vector3 push= transform.forward*force*rigidbody.mass*transform.localScale.x*Time.deltaTime;
		transform.rigidbody.AddForce(push);
		
	}
	
	/// <summary>
	/// Raises drag and angular drag to 2 to brake; they are set inside the thruster loop, so they
	/// change only when thrusters has entries.
	/// </summary>
	public virtual void ThrustOff(){
		foreach(GameObject g in thrusters){
			g.transform.particleSystem.enableEmission=false;
			rigidbody.drag=2;
			rigidbody.angularDrag=2;
		}
	}
	
	/// <summary>
	/// Sets destination to the rigidbody in the scene with the smallest weighted distance.
	/// Asteroids count at their true distance while mining. Hostile ships count at 0.35 of it
	/// (Unaligned empire, any ship from another home) or 0.45 (ship of a warring empire), so a
	/// warring ship 100 away scores 45 and beats an asteroid 50 away. Other bodies, and ships with
	/// no SpaceVehicle component, never win. With no match, destination becomes null; reported is
	/// reset either way.
	/// </summary>
	public virtual void NewTarget(){
		
		Rigidbody[] objects= (Rigidbody[])FindObjectsOfType(typeof(Rigidbody));
		
		GameObject best = null;
		float bestDistance= Mathf.Infinity;
		float tempDistance = Mathf.Infinity;
		
		foreach(Rigidbody r in objects){
			if(r.tag == "Asteroid" && mining){
				tempDistance= Vector3.Distance(transform.position, r.transform.position);
			} else if( r.tag == "Ship" && empire != null ){ 
				if(!r.GetComponent(typeof(SpaceVehicle))){
					continue;
				}
				
				if(((SpaceVehicle)r.GetComponent(typeof(SpaceVehicle))).home != home && empire.name  == "Unaligned"){
					tempDistance= (Vector3.Distance(transform.position, r.transform.position)*0.35f);
				} else if(((SpaceVehicle)r.GetComponent(typeof(SpaceVehicle))).empire != empire && empire && ((Empire)empire.GetComponent(typeof(Empire))).warringEmpires != null){
					GameObject[] warEmpires= ((Empire)empire.GetComponent(typeof(Empire))).warringEmpires;
					foreach(GameObject warEmpire in warEmpires){
						if(((SpaceVehicle)r.GetComponent(typeof(SpaceVehicle))).empire == warEmpire.transform){
							tempDistance= (Vector3.Distance(transform.position, r.transform.position)*0.45f);
						}
					}
				}
			}
			
			if(tempDistance < bestDistance ){
				best= r.gameObject;
				bestDistance= tempDistance;
			}
		}
		
		if(best){
			destination= best.transform;
		}else{
			destination=null;
		}
		
		reported=false;
	}
	
	/// <summary>
	/// Each call turns the ship a fraction rotateSpeed*deltaTime of the remaining angle toward the
	/// target, e.g. 4*0.02 = 8%, so turning slows as it lines up; a null target is ignored.
	/// </summary>
	public virtual void Follow(Transform target){
		if(target){
			transform.rotation= Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position-transform.position), rotateSpeed*Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Spawns the bolt at the cannon facing the ship's forward, while its velocity follows
	/// direction. Collisions with the ship's own colliders are turned off so the bolt cannot hit
	/// its shooter. VelocityChange adds plasmaSpeed of velocity whatever the bolt's mass, and
	/// nextFire holds the next shot back by fireRate.
	/// </summary>
	public virtual void PrimaryFire(Vector3 direction){
		GameObject clone = (GameObject)Instantiate(plasmaBolt, (cannon.transform.position), Quaternion.LookRotation(transform.forward));
		clone.name= plasmaBolt.name;
		if(collider){
			Physics.IgnoreCollision(clone.collider, collider);
		}
		nextFire=Time.time+fireRate;
		

		if(transform.GetComponentInChildren(typeof(Collider))){
			var children = GetComponentsInChildren(typeof(Collider));
			foreach(Collider child in children) {
				Physics.IgnoreCollision(clone.collider, child);
			}
		}
		clone.rigidbody.AddForce(direction*plasmaSpeed, ForceMode.VelocityChange);
		
		if(primarySound){
				cannon.audio.PlayOneShot(primarySound);
		}
		nextFire=Time.time+fireRate;
	}
	
	/// <summary>
	/// Spawns the shot the same way as PrimaryFire but from mount secondaries[sec]; the index then
	/// wraps, e.g. 0, 1, 2, 0 with three mounts.
	/// </summary>
	public virtual void SecondaryFire(Vector3 direction){ // secondaries fire from secondaries array in session with sec
		GameObject clone = (GameObject)Instantiate(secondary, (secondaries[sec].transform.position), Quaternion.LookRotation(transform.forward));
		clone.name= secondary.name;
		if(collider){
			Physics.IgnoreCollision(clone.collider, collider);
		}
		
		if(transform.GetComponentInChildren(typeof(Collider))){
			
			var children = GetComponentsInChildren(typeof(Collider));
			foreach(Collider child in children) {
				Physics.IgnoreCollision(clone.collider, child);
			}
		}
		clone.rigidbody.AddForce(direction*secondarySpeed, ForceMode.VelocityChange);
		nextFire2=Time.time+fireRate2;
		
		if(sec== secondaries.Length-1){
			sec=0;
		} else{
			sec++;
		}
	}
	
	/// <summary>
	/// Joins an attack on enemy only when exploring or mining, within helpDist, and in an aligned
	/// empire. The attack state then lasts, because Update only leaves it on full cargo or a lost
	/// destination.
	/// </summary>
	public virtual void DistressCall(Transform enemy){
		if(objective1 != Objective1.gohome && objective1 != Objective1.attack && Vector3.Distance(transform.position, enemy.position) <= helpDist && empire.name != "Unaligned"){ //if already doing something,skip it, don't want to confuse goho
				objective1= Objective1.attack;
				destination= enemy;
				print("helping");
			
		}
	}
	
	public virtual void SetEmpire(Transform t){
		empire=t;
	}
	
	public virtual void SetSource(GameObject g){
		home=g;
	}
	
}
