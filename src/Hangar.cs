/*
 * Stores docked ships as inactive children and launches them when something is nearby. While any
 * ship is docked, Update runs Scan every scanWait seconds. Scan uses EnemyCheck and MineCheck to
 * search all rigidbodies for the nearest hostile ship and the nearest Asteroid or Nebula within
 * scanDist. Fighters are launched for an enemy and miners for a mining target. Dock appends a ship
 * and Unload removes one, and each keeps ships equal to the array length. EnemyCheck skips every
 * ship while empire is null, so SetEmpire must be called before ships can be found.
 */
using System;
using UnityEngine;

[Serializable]
public class Hangar : MonoBehaviour
{
	public GameObject[] dockedShips;

	public int ships;

	private GameObject enemy;

	private GameObject mineTarget;

	private float lastScan = float.NegativeInfinity;

	private Transform empire;

	public float scanWait = 0.5f;

	public float scanDist = 500f;

	public virtual void Update()
	{
		if (ships > 0 && !(Time.time < lastScan + scanWait))
		{
			Scan();
		}
	}

	public virtual void Scan()
	{
		EnemyCheck();
		MineCheck();
		lastScan = Time.time;
		// Each docked ship is activated before its role is checked, and deactivated again if it is
		// not a fighter.
		if (enemy != null)
		{
			for (int i = 0; i < ships; i++)
			{
				dockedShips[i].SetActive(true);
				if (((SpaceVehicle)dockedShips[i].GetComponent(typeof(SpaceVehicle))).fighter)
				{
					Unload(i);
				}
				else
				{
					dockedShips[i].SetActive(false);
				}
			}
		}
		else
		{
			enemy = null;
		}
		if (mineTarget != null)
		{
			for (int j = 0; j < ships; j++)
			{
				dockedShips[j].SetActive(true);
				if (((SpaceVehicle)dockedShips[j].GetComponent(typeof(SpaceVehicle))).miner)
				{
					Unload(j);
				}
				else
				{
					dockedShips[j].SetActive(false);
				}
			}
		}
		else
		{
			mineTarget = null;
		}
		// Both targets are cleared, so each scan launches only on its own results.
		enemy = null;
		mineTarget = null;
	}

	public virtual void EnemyCheck()
	{
		Rigidbody[] bodies = (Rigidbody[])UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody));
		GameObject nearest = null;
		float minDist = float.PositiveInfinity;
		float dist = float.PositiveInfinity;
		for (int i = 0; i < bodies.Length; i++)
		{
			// dist is not reset between bodies, so a body that fails the tests can inherit the
			// last distance found.
			if (bodies[i].tag == "Ship" && empire != null)
			{
				if (!bodies[i].GetComponent(typeof(SpaceVehicle)))
				{
					continue;
				}
				// A hangar of the Unaligned empire treats every ship not based at this hangar as
				// hostile; any other empire counts only ships of empires on its warring list.
				if (empire.name == "Unaligned" && ((SpaceVehicle)bodies[i].GetComponent(typeof(SpaceVehicle))).home != gameObject)
				{
					dist = Vector3.Distance(transform.position, bodies[i].transform.position);
				}
				else if (((SpaceVehicle)bodies[i].GetComponent(typeof(SpaceVehicle))).empire != empire && empire && ((Empire)empire.GetComponent(typeof(Empire))).warringEmpires != null)
				{
					GameObject[] warringEmpires = ((Empire)empire.GetComponent(typeof(Empire))).warringEmpires;
					for (int j = 0; j < warringEmpires.Length; j++)
					{
						if (((SpaceVehicle)bodies[i].GetComponent(typeof(SpaceVehicle))).empire == warringEmpires[j].transform)
						{
							dist = Vector3.Distance(transform.position, bodies[i].transform.position);
						}
					}
				}
			}
			// Only a strictly closer body wins, so a body left at infinite distance is never
			// picked.
			if (!(dist >= minDist))
			{
				nearest = bodies[i].gameObject;
				minDist = dist;
			}
		}
		// A target exactly at scanDist still counts here, while MineCheck needs it strictly
		// closer. The empire then receives DCall with the target, which Empire.DCall relays to its
		// ships as DistressCall.
		if (nearest && !(minDist > scanDist))
		{
			enemy = nearest;
			empire.gameObject.BroadcastMessage("DCall", enemy.transform);
		}
		else
		{
			enemy = null;
		}
	}

	public virtual void MineCheck()
	{
		Rigidbody[] bodies = (Rigidbody[])UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody));
		GameObject nearest = null;
		float minDist = float.PositiveInfinity;
		float dist = float.PositiveInfinity;
		for (int i = 0; i < bodies.Length; i++)
		{
			if (bodies[i].tag == "Asteroid" || bodies[i].tag == "Nebula")
			{
				dist = Vector3.Distance(transform.position, bodies[i].transform.position);
			}
			if (!(dist >= minDist))
			{
				nearest = bodies[i].gameObject;
				minDist = dist;
			}
		}
		if (nearest && !(minDist >= scanDist))
		{
			mineTarget = nearest;
		}
		else
		{
			mineTarget = null;
		}
	}

	public virtual void Dock(GameObject go)
	{
		// Example: with ships at 2, a three-slot array is built, slots 0 and 1 are copied and go
		// is placed in slot 2.
		GameObject[] docked = new GameObject[ships + 1];
		for (int i = 0; i < docked.Length; i++)
		{
			if (i == ships)
			{
				docked[i] = go;
			}
			else
			{
				docked[i] = dockedShips[i];
			}
		}
		dockedShips = docked;
		ships++;
		go.transform.parent = transform;
		go.SetActive(false);
	}

	public virtual void Unload(int dsInt)
	{
		// Example: with ships at 3 and dsInt 1, entry 0 is copied, entry 1 is launched and entry 2
		// shifts into slot 1.
		if (ships > 1)
		{
			GameObject[] remaining = new GameObject[ships - 1];
			for (int i = 0; i < ships; i++)
			{
				if (i < dsInt)
				{
					remaining[i] = dockedShips[i];
					continue;
				}
				if (i == dsInt)
				{
					GameObject ship = dockedShips[i];
					ship.active = true;
					ship.transform.parent = null;
					// The ship is placed in a random direction at 10 times the hangar's x scale
					// plus 5 from its centre; a scale of 2 gives 25 units.
					ship.transform.position = transform.position + UnityEngine.Random.onUnitSphere * (10f * transform.localScale.x + 5f);
					continue;
				}
				remaining[i - 1] = dockedShips[i];
			}
			dockedShips = remaining;
			ships--;
		}
		else
		{
			// With one ship left, entry 0 is launched whatever dsInt is, and the array is cleared.
			GameObject ship = dockedShips[0];
			ship.active = true;
			ship.transform.parent = null;
			ship.transform.position = transform.position + UnityEngine.Random.onUnitSphere * (10f * transform.localScale.x + 5f);
			dockedShips = null;
			ships = 0;
		}
	}

	public virtual void SetEmpire(Transform t)
	{
		empire = t;
	}

	public virtual void Main()
	{
	}
}
