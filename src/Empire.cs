/*
 * Keeps an empire's list of enemy empires and passes targets on to its ships. WarHunger, first run
 * at Start, rebuilds the list from every object tagged Empire. DCall sends a target to each
 * Ship-tagged object whose SpaceVehicle belongs to this empire.
 */
using System;
using UnityEngine;

[Serializable]
public class Empire : MonoBehaviour
{
	public GameObject[] warringEmpires;

	public bool warHungry;

	public GameObject[] ships;

	public float updateDelay = 4f;

	private float lastUpdate = float.NegativeInfinity;

	public bool advancedTargeting;

	public virtual void Start()
	{
		WarHunger(warHungry);
	}

	public virtual void WarHunger(bool wh)
	{
		// A call within updateDelay seconds of the last accepted one is ignored; lastUpdate starts
		// at negative infinity so the Start call runs.
		if (!(Time.timeSinceLevelLoad < lastUpdate + updateDelay))
		{
			if (wh)
			{
				GameObject[] empires = GameObject.FindGameObjectsWithTag("Empire");
				UnityScript.Lang.Array enemies = new UnityScript.Lang.Array();
				for (int i = 0; i < empires.Length; i++)
				{
					// The name test is on this empire, so an empire named Unaligned ends with an
					// empty enemy list.
					if (empires[i] != gameObject && transform.name != "Unaligned")
					{
						enemies.Add(empires[i]);
					}
				}
				warringEmpires = (GameObject[])enemies.ToBuiltin(typeof(GameObject));
				warHungry = true;
			}
			else
			{
				warringEmpires = null;
				warHungry = false;
			}
			lastUpdate = Time.timeSinceLevelLoad;
		}
	}

	public virtual void DCall(Transform dest)
	{
		GameObject[] ships = GameObject.FindGameObjectsWithTag("Ship");
		for (int i = 0; i < ships.Length; i++)
		{
			if (ships[i] && ((SpaceVehicle)ships[i].GetComponent(typeof(SpaceVehicle))).empire == transform)
			{
				ships[i].BroadcastMessage("DistressCall", dest);
			}
		}
	}

	public virtual void Main()
	{
	}
}
