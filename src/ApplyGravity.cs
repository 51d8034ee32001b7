/*
 * Pulls every pair of rigidbodies in the scene toward each other each frame, but only while time
 * runs and this object's own body is awake. Each body's reach grows with its mass, so heavy bodies
 * attract from further away.
 */
using System;
using UnityEngine;

[Serializable]
public class ApplyGravity : MonoBehaviour
{
	private Rigidbody[] rbs;
	private float initMass;

	public ApplyGravity() { }

	virtual public void Update()
	{
		if ( Time.timeScale != 0 && !rigidbody.IsSleeping() )
		{
			UpdateGravity();
		}
	}

	virtual public void UpdateGravity()
	{
		rbs = (Rigidbody[])FindObjectsOfType(typeof(Rigidbody));
		
		foreach ( Rigidbody rb in rbs )
		{
			foreach ( Rigidbody rb2 in rbs )
			{
				if ( rb2 != rb ) 
				{
					// Reach of rb's pull: mass 250 gives a range of 20.
					float dist = rb.mass/12.5f;
					float realDist = Vector3.Distance(rb.transform.position, rb2.transform.position);
					
					if ( rb && realDist <= dist )
					{
						// The force on rb2 points toward rb, and both orders of each pair are
						// visited.
						Vector3 direct = Vector3.Normalize(rb.transform.position - rb2.transform.position);
						float magnitude = 2.5f * (rb.mass * rb2.mass) / Mathf.Pow(realDist, 2);
						
						if ( rb.tag == "Nebula" && rb2.tag == "Nebula" ) { magnitude = magnitude*2.5f; }
						
						Vector3 gra = magnitude * direct;
						
						rb2.AddForce(gra);
						Debug.LogWarning(gra);
					}
				}
			}
		}
	}

	public void Main() {
	}
}
