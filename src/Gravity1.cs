/*
 * Pulls every other rigidbody in the scene within a mass-dependent radius toward this body each
 * frame, while time runs and this body is awake, with no frame-time scaling of the force.
 */
using System;
using UnityEngine;

[Serializable]
public class Gravity1 : MonoBehaviour
{
	private Rigidbody[] rbs;
	public float gravityForce = 1f;
	public float gravityDist = 30f;
	private float initMass;

	public Gravity1() { }


	virtual public void Update()
	{
		if ( Time.timeScale != 0 && !rigidbody.IsSleeping() )
		{
			rbs = (Rigidbody[])FindObjectsOfType(typeof(Rigidbody));
			
			if ( rigidbody.mass != initMass ) { NewDist(); }
			
			foreach ( Rigidbody rb in rbs )
			{
				if ( rb != rigidbody ) 
				{
					float realDist = Vector3.Distance(transform.position, rb.transform.position);
						
					if ( rb && !(realDist > gravityDist) )
					{
						Vector3 direct = Vector3.Normalize(transform.position-rb.transform.position);
						// Inverse-square pull, raised 3.5 times when both bodies are tagged
						// Nebula: masses 10 and 20 at distance 10 give 2, or 7.
						float magnitude = (transform.rigidbody.mass*rb.mass) / Mathf.Pow(realDist, 2);
						
						if ( transform.tag == "Nebula" && rb.tag == "Nebula" )
						{
							magnitude = magnitude*3.5f;
						}
						
						rb.AddForce(magnitude*direct);
					}
				}
			}
		}
	}

	virtual public void NewDist()
	{
		gravityDist = Mathf.Sqrt((transform.rigidbody.mass*30 + 125)) + 60;
		initMass = rigidbody.mass;
	}
	
	public void Main() {
	}
}
