/*
 * Each frame, pushes the parent rigidbody opposite this object's up axis at this object's
 * position, paying fuel from its own Res. The thruster destroys itself when fuel is negative.
 */
using System;
using UnityEngine;

[Serializable]
public class Thruster : MonoBehaviour
{
	public float thrust = 200f;

	public float fuelRate = 75f;

	public virtual void Update()
	{
		if (!(((Res)transform.GetComponent(typeof(Res))).fuel >= 0))
			UnityEngine.Object.Destroy(gameObject);
		// It fires only when a full frame's cost remains, so at 75 per second and a 0.02 s frame
		// at least 1.5 fuel is needed.
		if (transform.parent.rigidbody != null && !(((Res)transform.GetComponent(typeof(Res))).fuel - (fuelRate * Time.deltaTime) < 0))
		{
			transform.parent.rigidbody.AddForceAtPosition(transform.up * ((-thrust) * Time.deltaTime), transform.position);
			((Res)transform.GetComponent(typeof(Res))).fuel = ((Res)transform.GetComponent(typeof(Res))).fuel - (fuelRate * Time.deltaTime);
		}
	}

	public virtual void Main()
	{
	}
}
