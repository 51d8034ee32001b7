/*
 * Pulls every rigidbody whose collider lies inside a mass-dependent radius toward this body, each
 * frame while time runs. Outside the Multiplayer level the force is applied directly; inside it,
 * it is sent to the body as a SendForce message.
 */
using System;
using UnityEngine;

[Serializable]
public class Gravity : MonoBehaviour
{
	private Collider[] cs;
	public float gravityForce = 1f;
	public float gravityDist = 30f;
	private float initMass;

	public Gravity() { }

	virtual public void Update()
	{
		if ( Time.timeScale != 0 ) { UpdateGravity(); }
	}

	virtual public void UpdateGravity()
	{
		// initMass starts at zero, so the first frame computes the radius.
		if ( rigidbody.mass != initMass ) { NewDist(); }
		cs = Physics.OverlapSphere(transform.position, gravityDist);
		System.Collections.Generic.List<Rigidbody> pulled = new System.Collections.Generic.List<Rigidbody>();
		
		foreach ( Collider c in cs ) 
		{ 
			Rigidbody rb = c.attachedRigidbody;
			// Skips colliders without a rigidbody, this body's own colliders and bodies already
			// pulled through another of their colliders.
			if ( rb && rb != rigidbody && !pulled.Contains(rb) ) { pulled.Add(rb); this.ApplyGravity(rb); }
		}
	}

	virtual public void NewDist()
	{
		// The radius grows with mass: mass 100 gives sqrt(3125) + 60, about 115.9.
		gravityDist = Mathf.Sqrt((transform.rigidbody.mass*30 + 125)) + 60;
		initMass = rigidbody.mass;
	}

	virtual public void ApplyGravity(Rigidbody rb)
	{		
		float realDist = Vector3.Distance(transform.position, rb.transform.position);
		// Re-checks by centre distance, since OverlapSphere also returns colliders that only
		// partly overlap the sphere.
		if ( rb && !(realDist > gravityDist) )
		{
			Vector3 direct = Vector3.Normalize(transform.position-rb.transform.position);
			float magnitude = 10f * ((transform.rigidbody.mass*rb.mass) / Mathf.Pow(realDist, 2))*Time.deltaTime;
			
			Vector3 gra = magnitude * direct;
			
			if ( Application.loadedLevelName != "Multiplayer" ) { rb.AddForce(gra); }
			else { rb.SendMessage("SendForce", gra, SendMessageOptions.DontRequireReceiver); }
		}
	}

	public void Main() {
	}
}
