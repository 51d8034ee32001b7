/*
 * Once Setup has been called, reports this object's current and maximum health every frame as a
 * SyncHealth message to itself. It reads Health when present and otherwise MicroHealth.
 */
using System;
using UnityEngine;

[Serializable]
public class HealthRelay : MonoBehaviour
{
	public bool isMine;
	
	public HealthRelay() { }
	
	virtual public void Setup() { isMine = true; }

	virtual public void Update()
	{
		if ( isMine )
		{
			float curHealth;
			float maxHealth;
			
			if ( ((Health)transform.GetComponent(typeof(Health))) ) { curHealth = ((Health)transform.GetComponent(typeof(Health))).curHealth; maxHealth = ((Health)transform.GetComponent(typeof(Health))).maxHealth; }
			else { curHealth = ((MicroHealth)transform.GetComponent(typeof(MicroHealth))).curHealth; maxHealth = ((MicroHealth)transform.GetComponent(typeof(MicroHealth))).maxHealth; }

			// x carries the current health and y the maximum.
			Vector2 healthInfo = new Vector2(curHealth, maxHealth);
			transform.SendMessage("SyncHealth", healthInfo);
		}
	}

	public void Main() {
	}
}
