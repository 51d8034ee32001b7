/*
 * Drives an autonomous ship as a Unity component: each frame Update acts on the current objective
 * (attack, mine, go home or explore), and Scan reselects that objective about every scanWait
 * seconds. Scan runs EnemyCheck for fighters and MineCheck for miners; each searches every
 * rigidbody in the scene for the nearest hostile ship or asteroid or nebula within scanDist, and
 * exploring is the fallback. The behaviours steer with Follow and push with Thrust or ThrustOff.
 * Mining moves amounts from the target's Res into the ship's own Res, and docking empties that
 * cargo into home's Res. Update also applies repulsive forces from nearby Gravity objects and
 * other ships, and other objects reach the ship through messages such as DistressCall, SetEmpire
 * and SetSource.
 */
using System;
using UnityEngine;

[Serializable]
public class SpaceVehicle : MonoBehaviour
{
	public GameObject home;

	/// <summary>
	/// Seconds between scans; Scan adds up to 10% random jitter to lastScan so ships do not all
	/// scan on the same frame.
	/// </summary>
	public float scanWait = 0.5f;

	/// <summary>
	/// Negative infinity makes the scan check in Update pass on the first frame.
	/// </summary>
	public float lastScan = float.NegativeInfinity;

	/// <summary>
	/// Fighters look for enemies first; a ship that is both mines only when no enemy was found.
	/// </summary>
	public bool miner;

	public bool fighter;

	public GameObject[] thrusters;

	/// <summary>
	/// Scaled in Thrust by mass, localScale.x and deltaTime, so the resulting acceleration does not
	/// depend on mass.
	/// </summary>
	public float thrustForce = 20;

	public float maxSpeed = 30;

	/// <summary>
	/// Multiplied by deltaTime, this gives the fraction of the remaining turn that Follow covers in
	/// one frame.
	/// </summary>
	public float rotateSpeed = 4;

	public float scanDist = 175;

	/// <summary>
	/// Largest distance at which DistressCall will pull this ship into a fight.
	/// </summary>
	public float helpDist = 250;

	/// <summary>
	/// Mining starts once the distance to the target, measured to its surface when the raycast hits
	/// it, is at most this value.
	/// </summary>
	public float mineDist = 5;

	public float mineSpeed = 10;

	public float dockDist = 12.5f;

	/// <summary>
	/// Radius of the leash around home. Random wander steps are up to 10% of it on each axis.
	/// </summary>
	public float exploreDist = 400;

	/// <summary>
	/// Radius of the obstacle search sphere, multiplied by localScale.x.
	/// </summary>
	public float objAvoidDist = 2.5f;

	/// <summary>
	/// Cap on avoidance force per unit of this ship's mass. Gravity objects that are not asteroids
	/// are held to half of it.
	/// </summary>
	public float maxAvoid = 2000;

	/// <summary>
	/// Scaled by localScale.x, this offset is subtracted from the vector to an obstacle before the
	/// push is computed.
	/// </summary>
	public float avoidCalcRadius = 0.5f;

	/// <summary>
	/// Chooses which behaviour Update runs. Scan, DistressCall and Update's own exits change it.
	/// </summary>
	private Objective objective;

	private Vector3 thrustDir;

	private Vector3 destination;

	/// <summary>
	/// Set by EnemyCheck or DistressCall. Update leaves the attack objective once this reads null.
	/// </summary>
	private GameObject enemy;

	public GameObject mineTarget;

	/// <summary>
	/// Start point of the mining beam drawn by lineRenderer.
	/// </summary>
	public GameObject laser;

	/// <summary>
	/// Kept from Start so Thrust can restore the drag that ThrustOff replaces with 2.
	/// </summary>
	private float initDrag;

	private float initAngDrag;

	/// <summary>
	/// Sent to every child Weapon through SetAT in Start.
	/// </summary>
	public bool advancedTargeting;

	/// <summary>
	/// Mining beam. Its enabled state also starts and stops the audio clip in Update.
	/// </summary>
	public LineRenderer lineRenderer;

	public Transform empire;

	private float objAvoid = 100;

	/// <summary>
	/// Turns the thruster particles off, hides the beam, saves the starting drag and begins in
	/// explore mode.
	/// </summary>
	public virtual void Start()
	{
		foreach (GameObject thruster in this.thrusters)
		{
			thruster.transform.particleSystem.enableEmission = false;
		}
		if (this.gameObject.GetComponent("LineRenderer"))
		{
			this.lineRenderer = (LineRenderer)this.gameObject.GetComponent("LineRenderer");
			this.lineRenderer.enabled = false;
		}
		this.objective = Objective.explore;
		this.initDrag = this.rigidbody.drag;
		this.initAngDrag = this.rigidbody.angularDrag;
		foreach (Component weapon in this.transform.GetComponentsInChildren(typeof(Weapon)))
		{
			weapon.SendMessage("SetAT", this.advancedTargeting);
		}
	}

	/// <summary>
	/// Clears the objective and fills it in priority order: attack (fighters), then mine (miners),
	/// then explore. Weapons are enabled only while attacking.
	/// </summary>
	public virtual void Scan()
	{
		this.objective = Objective.none;
		if (this.fighter)
		{
			this.EnemyCheck();
			if (this.objective == Objective.attack)
			{
				this.EnableWeapons(true);
			}
			else
			{
				this.EnableWeapons(false);
			}
		}
		if (this.objective == Objective.none)
		{
			if (this.miner)
			{
				this.MineCheck();
			}
			if (this.objective == Objective.none)
			{
				this.objective = Objective.explore;
			}
		}
		// Example: with scanWait 0.5, lastScan lands between Time.time - 0.05 and Time.time +
		// 0.05, so the next scan comes 0.45 to 0.55 s later.
		this.lastScan = Time.time + UnityEngine.Random.Range(-0.1f * this.scanWait, 0.1f * this.scanWait);
	}

	/// <summary>
	/// Picks the nearest hostile ship. Under the "Unaligned" empire, any ship with a different home
	/// is hostile. Otherwise a ship of another empire counts only if its empire is listed in
	/// warringEmpires. With no empire set, nothing scores.
	/// </summary>
	public virtual void EnemyCheck()
	{
		Rigidbody[] ships = (Rigidbody[])UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody));
		GameObject closest = null;
		var minScore = Mathf.Infinity;
		var score = Mathf.Infinity;
		foreach (Rigidbody ship in ships)
		{
			if ((ship.tag == "Ship") && (this.empire != null))
			{
				if (!(ship.GetComponent(typeof(SpaceVehicle))))
				{
					continue;
				}
				else if (this.empire.name == "Unaligned" && ((SpaceVehicle)ship.GetComponent(typeof(SpaceVehicle))).home != this.home)
				{
					score = Vector3.Distance(this.transform.position, ship.transform.position);
				}
				else if (((SpaceVehicle)ship.GetComponent(typeof(SpaceVehicle))).empire != this.empire && this.empire && ((Empire)this.empire.GetComponent(typeof(Empire))).warringEmpires != null)
				{
					GameObject[] warringEmpires = ((Empire)this.empire.GetComponent(typeof(Empire))).warringEmpires;
					foreach (GameObject warringEmpire in warringEmpires)
					{
						if (((SpaceVehicle)ship.GetComponent(typeof(SpaceVehicle))).empire == warringEmpire.transform)
						{
							score = Vector3.Distance(this.transform.position, ship.transform.position);
						}
					}
				}
			}
			// score carries over from the previous rigidbody when the current one is not a hostile
			// ship, so an ignored rigidbody can claim closest again only if its carried score is
			// lower than minScore, which a carried value never is.
			if (score < minScore)
			{
				closest = ship.gameObject;
				minScore = score;
			}
		}
		// Inclusive bound: an enemy exactly at scanDist is accepted. minScore stays infinite when
		// no candidate scored.
		if (closest && !(minScore > this.scanDist))
		{
			this.enemy = closest;
			// Sends DCall to the empire object and its children before switching to attack.
			this.empire.gameObject.BroadcastMessage("DCall", this.enemy.transform);
			this.objective = Objective.attack;
		}
		else
		{
			this.enemy = null;
		}
	}

	/// <summary>
	/// Picks the nearest object tagged Asteroid or Nebula as the mining target.
	/// </summary>
	public virtual void MineCheck()
	{
		Rigidbody[] asteroids = (Rigidbody[])UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody));
		GameObject closest = null;
		var minScore = Mathf.Infinity;
		var score = Mathf.Infinity;
		foreach (Rigidbody asteroid in asteroids)
		{
			if (((asteroid.tag == "Asteroid") || (asteroid.tag == "Nebula")))
			{
				score = Vector3.Distance(this.transform.position, asteroid.transform.position);
			}
			if (score < minScore)
			{
				closest = asteroid.gameObject;
				minScore = score;
			}
		}
		// Here the bound is exclusive: a target exactly at scanDist is rejected, while
		// EnemyCheck accepts one at exactly scanDist.
		if (closest && !(minScore >= this.scanDist))
		{
			this.mineTarget = closest;
			this.objective = Objective.mine;
		}
		else
		{
			this.mineTarget = null;
		}
	}

	/// <summary>
	/// Aims one unit ahead of the enemy along its direction of motion and scales thrust by
	/// distance.
	/// </summary>
	public virtual void Attack()
	{
		Vector3 enemyDir;
		enemyDir = this.enemy.rigidbody.velocity.normalized;
		this.Follow(this.enemy.transform.position + enemyDir);
		var distToEnemy = Vector3.Distance(this.transform.position, this.enemy.transform.position);
		// Example: scanDist 175, enemy 87.5 away gives 0.5 + 0.15 = 0.65, so thrustForce 20 yields
		// 13. Beyond scanDist this clamps to 1.15, and at contact it drops to 0.15.
		var proxiPower = Mathf.Clamp01(distToEnemy / this.scanDist) + 0.15f;
		var force = this.thrustForce * proxiPower;
		this.Thrust(force);
	}

	/// <summary>
	/// With no home, distToHome stays 0 and the ship only wanders.
	/// </summary>
	public virtual void Explore()
	{
		float distToHome = 0;
		if (this.home)
		{
			distToHome = Vector3.Distance(this.home.transform.position, this.transform.position);
		}
		if (distToHome >= this.exploreDist)
		{
			var homeDir = Vector3.Normalize(this.home.transform.position - this.transform.position);
			// Example: exploreDist 400 and 500 from home gives a step of 500 - 360 = 140 toward
			// home, aiming at 90% of the leash radius.
			var homeVec = (distToHome - 0.9f * this.exploreDist) * homeDir;
			this.destination = this.transform.position + homeVec;
		}
		else
		{
			// A new random destination is drawn on every call, so wandering is a jittering walk.
			// With exploreDist 400 each axis offset is within ±40.
			var randX = UnityEngine.Random.Range(- this.exploreDist * 0.1f, (this.exploreDist * 0.1f));
			var randY = UnityEngine.Random.Range(- this.exploreDist * 0.1f, (this.exploreDist * 0.1f));
			var randZ = UnityEngine.Random.Range(- this.exploreDist * 0.1f, (this.exploreDist * 0.1f));
			var randV = new Vector3(randX, randY, randZ);
			this.destination = this.transform.position + randV;
		}
		this.Follow(this.destination);
		this.Thrust(this.thrustForce);
	}

	/// <summary>
	/// Closes in on mineTarget, then moves metal from an Asteroid or hydrogen from a Nebula into
	/// this ship's Res while within mineDist.
	/// </summary>
	public virtual void Mine()
	{
		this.Follow(this.mineTarget.transform.position);
		RaycastHit hit = new RaycastHit();
		var mineTargetDist = Vector3.Distance(this.transform.position, this.mineTarget.transform.position);
		var ray = this.mineTarget.transform.position - this.transform.position;
		// When the first thing the ray hits is the target, its surface distance replaces the
		// centre distance, so large bodies can be mined from their edge.
		if (Physics.Raycast(this.transform.position, ray, out hit))
		{
			if (hit.transform.gameObject == this.mineTarget)
			{
				mineTargetDist = Vector3.Distance(this.transform.position, hit.point);
			}
		}
		if (!(mineTargetDist > this.mineDist))
		{
			// x is the current amount and y the capacity.
			Vector2 toMine = new Vector2(((Res)this.transform.GetComponent(typeof(Res))).metal, ((Res)this.transform.GetComponent(typeof(Res))).maxMetal);
			Vector2 toHarvest = new Vector2(((Res)this.transform.GetComponent(typeof(Res))).hydrogen, ((Res)this.transform.GetComponent(typeof(Res))).maxHydrogen);
			this.lineRenderer.enabled = true;
			this.lineRenderer.SetPosition(0, this.laser.transform.position);
			this.lineRenderer.SetPosition(1, this.mineTarget.transform.position);
			if (this.mineTarget.tag == "Asteroid")
			{
				if (!(toMine.x >= toMine.y))
				{
					this.lineRenderer.enabled = true;
					// The per-frame amount is clamped to the space left and to what the target
					// holds. Example: mineSpeed 10 × deltaTime 0.02 = 0.2, cut to 0.1 if only 0.1
					// of space is left.
					var addRscMetal = this.mineSpeed * Time.deltaTime;
					if (addRscMetal > toMine.y - toMine.x)
					{
						addRscMetal = toMine.y - toMine.x;
					}
					var metal = ((Res)this.mineTarget.GetComponent(typeof(Res))).metal;
					if (addRscMetal > metal)
					{
						addRscMetal = metal;
					}
					((Res)this.mineTarget.GetComponent(typeof(Res))).metal = (((Res)this.mineTarget.GetComponent(typeof(Res))).metal - addRscMetal);
					((Res)this.transform.GetComponent(typeof(Res))).metal = (((Res)this.transform.GetComponent(typeof(Res))).metal + addRscMetal);
					// metal was read before this frame's transfer, so a target emptied this frame
					// is sent Death on a later frame, once it reads zero.
					if (metal <= 0)
					{
						this.mineTarget.SendMessage("Death", SendMessageOptions.DontRequireReceiver);
						this.mineTarget = null;
						this.lineRenderer.enabled = false;
					}
				}
			}
			else
			{
				if (this.mineTarget.tag == "Nebula")
				{
					if (!(toHarvest.x >= toHarvest.y))
					{
						this.lineRenderer.enabled = true;
						var addRscHydrogen = this.mineSpeed * Time.deltaTime;
						if (addRscHydrogen > toHarvest.y - toHarvest.x)
						{
							addRscHydrogen = toHarvest.y - toHarvest.x;
						}
						var hydrogen = ((Res)this.mineTarget.GetComponent(typeof(Res))).hydrogen;
						if (addRscHydrogen > hydrogen)
						{
							addRscHydrogen = hydrogen;
						}
						((Res)this.mineTarget.GetComponent(typeof(Res))).hydrogen = (((Res)this.mineTarget.GetComponent(typeof(Res))).hydrogen - addRscHydrogen);
						((Res)this.transform.GetComponent(typeof(Res))).hydrogen = (((Res)this.transform.GetComponent(typeof(Res))).hydrogen + addRscHydrogen);
						if (hydrogen <= 0)
						{
							this.mineTarget.SendMessage("Death", SendMessageOptions.DontRequireReceiver);
							this.mineTarget = null;
							this.lineRenderer.enabled = false;
						}
					}
				}
			}
			// Within range the ship stops thrusting and switches to braking drag while it mines.
			this.ThrustOff();
		}
		else
		{
			// Out of range the ship thrusts at full force toward the target and hides the beam.
			var distToMine = this.thrustForce;
			this.Thrust(distToMine);
			this.lineRenderer.enabled = false;
		}
	}

	/// <summary>
	/// Flies to home and, within dockDist, hands over all cargo. It uses the same surface-distance
	/// raycast as Mine.
	/// </summary>
	public virtual void GoHome()
	{
		RaycastHit hit = new RaycastHit();
		var distToHome = Vector3.Distance(this.transform.position, this.home.transform.position);
		var ray = this.home.transform.position - this.transform.position;
		if (Physics.Raycast(this.transform.position, ray, out hit))
		{
			if (hit.transform.gameObject == this.home)
			{
				distToHome = Vector3.Distance(this.transform.position, hit.point);
			}
		}
		if (distToHome > this.dockDist)
		{
			this.Follow(this.home.transform.position);
			this.Thrust(this.thrustForce);
			this.lineRenderer.enabled = false;
		}
		else
		{
			((Res)this.home.GetComponent(typeof(Res))).metal = (((Res)this.home.GetComponent(typeof(Res))).metal + ((Res)this.transform.GetComponent(typeof(Res))).metal);
			((Res)this.transform.GetComponent(typeof(Res))).metal = 0;
			((Res)this.home.GetComponent(typeof(Res))).hydrogen = (((Res)this.home.GetComponent(typeof(Res))).hydrogen + ((Res)this.transform.GetComponent(typeof(Res))).hydrogen);
			((Res)this.transform.GetComponent(typeof(Res))).hydrogen = 0;
			// Sent after the cargo is moved, so the receiver sees home already credited and the
			// ship empty.
			this.home.SendMessage("Dock", this.gameObject);
		}
	}

	public virtual void Update()
	{
		// A ship without a home adopts its empire's ManufactureShips object. An Unaligned or
		// homeless one sends Death to itself and its children.
		if (this.home == null)
		{
			if (this.empire && this.empire.name != "Unaligned" && this.empire.GetComponentInChildren(typeof(ManufactureShips)))
			{
				this.home = ((ManufactureShips)this.empire.GetComponentInChildren(typeof(ManufactureShips))).gameObject;
			}
			else
			{
				this.gameObject.BroadcastMessage("Death", SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (this.empire == null)
		{
			// The empire is taken from the home's Planet component when it was not set.
			this.empire = ((Planet)this.home.GetComponent(typeof(Planet))).empire;
		}
		// Scans are skipped while attacking or going home, so those objectives hold until their
		// own exit conditions.
		if (!(Time.time <= (this.lastScan + this.scanWait)) && this.objective != Objective.gohome && this.objective != Objective.attack)
		{
			this.Scan();
		}
		Vector2 toMine;
		Vector2 toHarvest;
		if (this.objective == Objective.attack)
		{
			if (this.enemy != null)
			{
				this.Attack();
			}
			else
			{
				// In Unity a destroyed object compares equal to null, so a killed enemy ends the
				// attack here.
				this.enemy = null;
				this.objective = Objective.explore;
			}
		}
		else
		{
			if (this.objective == Objective.mine)
			{
				if (this.mineTarget != null)
				{
					toMine = new Vector2(((Res)this.transform.GetComponent(typeof(Res))).metal, ((Res)this.transform.GetComponent(typeof(Res))).maxMetal);
					toHarvest = new Vector2(((Res)this.transform.GetComponent(typeof(Res))).hydrogen, ((Res)this.transform.GetComponent(typeof(Res))).maxHydrogen);
					// Either hold being full sends the ship home. Example: metal 50 of maxMetal 50
					// triggers it even with no hydrogen.
					if (toMine.x == toMine.y || toHarvest.x == toHarvest.y)
					{
						this.objective = Objective.gohome;
						this.lineRenderer.enabled = false;
					}
					else
					{
						this.Mine();
					}
				}
				else
				{
					// The objective stays mine with no target until the next scan replaces it.
					mineTarget = null;
				}
			}
		}
		// Checked after the mine block, so a switch to gohome made above takes effect in the same
		// frame.
		if (this.objective == Objective.gohome)
		{
			this.GoHome();
		}
		if (this.objective == Objective.explore)
		{
			this.Explore();
		}
		// Play starts the clip when the beam comes on and leaves it playing while it stays on.
		if ((this.lineRenderer != null) && this.lineRenderer.enabled && !this.audio.isPlaying)
		{
			this.audio.Play();
		}
		// Stops the clip whenever the beam is hidden.
		if ((this.lineRenderer != null) && !this.lineRenderer.enabled)
		{
			this.audio.Stop();
		}
		Collider[] obstacles;
		// Example: objAvoidDist 2.5 at localScale.x 2 searches a radius of 5.
		obstacles = Physics.OverlapSphere(this.transform.position, this.objAvoidDist * this.transform.localScale.x);
		foreach (Collider obstacle in obstacles)
		{
			if (!(obstacle))
			{
				continue;
			}
			// Gravity bodies repel with half the product of the masses over the squared distance.
			// Nothing is applied while time is paused.
			if (obstacle.GetComponent(typeof(Gravity)) && !(Time.timeScale <= 0))
			{
				var obsPoint = obstacle.ClosestPointOnBounds(this.transform.position);
				var dotVec = Vector3.Normalize(obsPoint - this.transform.position) * this.transform.localScale.x * this.avoidCalcRadius;
				var dist = Vector3.Distance(obsPoint, this.transform.position);
				var forceVec = obsPoint - this.transform.position - dotVec;
				// Skips the push when the obstacle surface lies within 0.01 of the avoidCalcRadius
				// offset.
				if (!(forceVec.magnitude <= 0.01f))
				{
					// Example: masses 1 and 100 at distance 5 give 0.5 × 100 / 25 = 2.
					var force = 0.5f * ((this.transform.rigidbody.mass * obstacle.rigidbody.mass) / Mathf.Pow(dist, 2));
					// Non-asteroid bodies are capped at maxAvoid/2 per unit mass (1000 by default)
					// and asteroids at maxAvoid (2000).
					if ((force > this.maxAvoid / 2 * this.rigidbody.mass) && !(obstacle.tag == "Asteroid"))
					{
						force = this.maxAvoid / 2 * this.rigidbody.mass;
					}
					else
					{
						if (force > this.maxAvoid * this.rigidbody.mass)
						{
							force = this.maxAvoid * this.rigidbody.mass;
						}
					}
					this.rigidbody.AddForce(forceVec.normalized * -force);
				}
			}
			// Other ships repel with the sum of the masses over the squared distance. The self
			// check skips this ship's own collider.
			if (((obstacle.tag == "Ship") && !(Time.timeScale <= 0)) && (obstacle.gameObject != this.gameObject))
			{
				var obsPoint = obstacle.ClosestPointOnBounds(this.transform.position);
				var dotVec = Vector3.Normalize(obsPoint - this.transform.position) * this.transform.localScale.x * this.avoidCalcRadius;
				var dist = Vector3.Distance(obsPoint, this.transform.position);
				var forceVec = obsPoint - this.transform.position - dotVec;
				if (!(forceVec.magnitude <= 0.01f))
				{
					// Example: two ships of mass 1 at distance 2 give 2 / 4 = 0.5.
					var shipForce = (this.transform.rigidbody.mass + obstacle.rigidbody.mass) / Mathf.Pow(dist, 2);
					if (shipForce > this.maxAvoid * this.rigidbody.mass)
					{
						shipForce = this.maxAvoid * this.rigidbody.mass;
					}
					this.rigidbody.AddForce(forceVec.normalized * -shipForce);
				}
			}
		}
	}

	/// <summary>
	/// Restores the normal drag, shows thruster particles and pushes along the ship's forward axis,
	/// scaled per frame by deltaTime.
	/// </summary>
	public virtual void Thrust(float force)
	{
		this.rigidbody.drag = this.initDrag;
		this.rigidbody.angularDrag = this.initAngDrag;
		foreach (GameObject thruster in this.thrusters)
		{
			thruster.transform.particleSystem.enableEmission = true;
		}
		var thrustDir = (this.transform.forward) * force * this.rigidbody.mass * this.transform.localScale.x * Time.deltaTime;
		this.transform.rigidbody.AddForce(thrustDir);
	}

	/// <summary>
	/// Drag of 2 brakes the ship while it coasts. It is set inside the loop, so it applies only
	/// when thrusters exist.
	/// </summary>
	public virtual void ThrustOff()
	{
		foreach (GameObject thruster in this.thrusters)
		{
			thruster.transform.particleSystem.enableEmission = false;
			this.rigidbody.drag = 2;
			this.rigidbody.angularDrag = 2;
		}
	}

	/// <summary>
	/// Slerps a fraction of the remaining turn each frame. Example: rotateSpeed 4 × deltaTime 0.02
	/// covers 8% of the angle left.
	/// </summary>
	public virtual void Follow(Vector3 target)
	{
		var hitRot = Quaternion.LookRotation(target - this.transform.position);
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, hitRot, this.rotateSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Joins a fight only when not already attacking or going home and when the threat is within
	/// helpDist.
	/// </summary>
	public virtual void DistressCall(Transform newEnemy)
	{
		if (!(this.objective == Objective.gohome) && !(this.objective == Objective.attack) && !(Vector3.Distance(this.transform.position, newEnemy.position) > this.helpDist))
		{
			this.objective = Objective.attack;
			this.enemy = newEnemy.gameObject;
		}
	}

	/// <summary>
	/// Stores the empire and forwards it to each child Weapon.
	/// </summary>
	public virtual void SetEmpire(Transform t)
	{
		this.empire = t;
		foreach (Component weapon in this.transform.GetComponentsInChildren(typeof(Weapon)))
		{
			weapon.SendMessage("SetEmpire", this.empire);
		}
	}

	/// <summary>
	/// Toggles the enabled flag of every child Weapon component.
	/// </summary>
	public virtual void EnableWeapons(bool @bool)
	{
		foreach (Component weapon in this.transform.GetComponentsInChildren(typeof(Weapon)))
		{
			((Weapon)weapon).enabled = @bool;
		}
	}

	/// <summary>
	/// Sets the home that GoHome and Explore use.
	/// </summary>
	public virtual void SetSource(GameObject g)
	{
		this.home = g;
	}

	public virtual void Main()
	{
	}
}
