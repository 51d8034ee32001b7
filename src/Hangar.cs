using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Keeps ships docked and inactive, and every scanWait seconds releases fighters toward an enemy or
/// miners toward an asteroid or nebula.
/// </summary>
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
		// With nothing docked the scans are skipped entirely.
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
		if (enemy != null)
		{
			// Unload shrinks the array and lowers ships, so later indexes shift and this loop can
			// skip ships; non-matching ships are switched off again.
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
		// Targets are cleared after each scan, so the next scan must find them again.
		enemy = null;
		mineTarget = null;
	}

	public virtual void EnemyCheck()
	{
		Rigidbody[] array = (Rigidbody[])UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody));
		GameObject gameObject = null;
		float num = float.PositiveInfinity;
		float num2 = float.PositiveInfinity;
		Rigidbody[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			// num2 is not reset between bodies, so a body that fails the tests can inherit the
			// last distance found.
			if (array2[i].tag == "Ship" && empire != null)
			{
				if (!(bool)(SpaceVehicle)array2[i].GetComponent(typeof(SpaceVehicle)))
				{
					continue;
				}
				// An Unaligned hangar treats every ship from another home as an enemy.
				if (empire.name == "Unaligned" && ((SpaceVehicle)array2[i].GetComponent(typeof(SpaceVehicle))).home != base.gameObject)
				{
					num2 = Vector3.Distance(base.transform.position, array2[i].transform.position);
				}
				else if (((SpaceVehicle)array2[i].GetComponent(typeof(SpaceVehicle))).empire != empire && (bool)empire && ((Empire)empire.GetComponent(typeof(Empire))).warringEmpires != null)
				{
					GameObject[] warringEmpires = ((Empire)empire.GetComponent(typeof(Empire))).warringEmpires;
					int j = 0;
					GameObject[] array3 = warringEmpires;
					for (int length = array3.Length; j < length; j++)
					{
						if (((SpaceVehicle)array2[i].GetComponent(typeof(SpaceVehicle))).empire == array3[j].transform)
						{
							num2 = Vector3.Distance(base.transform.position, array2[i].transform.position);
						}
					}
				}
			}
			if (!(num2 >= num))
			{
				gameObject = array2[i].gameObject;
				num = num2;
			}
		}
		if ((bool)gameObject && !(num > scanDist))
		{
			enemy = gameObject;
			// Finding an enemy makes the empire send a distress call toward it.
			empire.gameObject.BroadcastMessage("DCall", enemy.transform);
		}
		else
		{
			enemy = null;
		}
	}

	public virtual void MineCheck()
	{
		Rigidbody[] array = (Rigidbody[])UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody));
		GameObject gameObject = null;
		float num = float.PositiveInfinity;
		float num2 = float.PositiveInfinity;
		Rigidbody[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			if (array2[i].tag == "Asteroid" || array2[i].tag == "Nebula")
			{
				num2 = Vector3.Distance(base.transform.position, array2[i].transform.position);
			}
			if (!(num2 >= num))
			{
				gameObject = array2[i].gameObject;
				num = num2;
			}
		}
		// The range bound is exclusive here but inclusive in EnemyCheck.
		if ((bool)gameObject && !(num >= scanDist))
		{
			mineTarget = gameObject;
		}
		else
		{
			mineTarget = null;
		}
	}

	public virtual void Dock(GameObject go)
	{
		// Grows the array by one and puts the new ship at the end; dockedShips must hold at least
		// ships entries.
		GameObject[] array = new GameObject[ships + 1];
		for (int i = 0; i < array.Length; i++)
		{
			if (i == ships)
			{
				array[i] = go;
			}
			else
			{
				array[i] = dockedShips[i];
			}
		}
		dockedShips = array;
		ships++;
		// Parenting the ship makes it move with the hangar while docked.
		go.transform.parent = base.transform;
		go.SetActive(false);
	}

	/// <summary>
	/// Launches one ship and closes the gap it leaves in the array; dsInt must be below ships.
	/// </summary>
	public virtual void Unload(int dsInt)
	{
		if (ships > 1)
		{
			GameObject[] array = new GameObject[ships - 1];
			for (int i = 0; i < ships; i++)
			{
				if (i < dsInt)
				{
					array[i] = dockedShips[i];
					continue;
				}
				if (i == dsInt)
				{
					GameObject gameObject = dockedShips[i];
					gameObject.active = true;
					gameObject.transform.parent = null;
					// Spawns on a sphere around the hangar; at scale 2 the radius is 10 * 2 + 5 =
					// 25.
					gameObject.transform.position = base.transform.position + UnityEngine.Random.onUnitSphere * (10f * base.transform.localScale.x + 5f);
					continue;
				}
				array[i - 1] = dockedShips[i];
			}
			dockedShips = array;
			ships--;
		}
		else
		{
			GameObject gameObject2 = dockedShips[0];
			gameObject2.active = true;
			gameObject2.transform.parent = null;
			gameObject2.transform.position = base.transform.position + UnityEngine.Random.onUnitSphere * (10f * base.transform.localScale.x + 5f);
			// With one ship left the array becomes null, and Dock copies no old entries when ships
			// is 0.
			dockedShips = null;
			ships = 0;
		}
	}

	/// <summary>
	/// Without an empire EnemyCheck finds nothing.
	/// </summary>
	public virtual void SetEmpire(Transform t)
	{
		empire = t;
	}

	public virtual void Main()
	{
	}
}
