/*
 * Lets a heavier body absorb a lighter one it touches, provided the other carries Consume or
 * Nebula. The absorber gains the other's mass, resources and particle rate, and grows its target
 * scale and its health by the mass ratio. It removes the other directly, through the main camera,
 * or by sending it Death. Update then eases the scale toward that target.
 */
using System;
using UnityEngine;

[Serializable]
public class Consume : MonoBehaviour
{
	private float initMass;
	private float initERate;
	private float initHealth;
	public Vector3 initScale;
	public ParticleSystem particles;
	public Vector3 newScale;

	public Consume() { }

	virtual public void Start()
	{
		initScale = transform.localScale;
	
		if ( particles ) { initERate = particles.emissionRate; }
	}

	virtual public void Update()
	{
		// Snapshotting mass and scale each frame gives the baseline that a later collision
		// compares against.
		initMass = rigidbody.mass;
		initScale = transform.localScale;
		
		// Zero is the unset default, so no easing happens before the first absorption.
		if ( newScale != new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity) && newScale != Vector3.zero )
		{
			transform.localScale = Vector3.Lerp(initScale, newScale, 0.075f);
		}
	}
	
	virtual public void OnCollisionEnter(Collision collide)
	{
		// Only a strictly heavier body absorbs, so equal masses leave both bodies untouched.
		if ( collide.rigidbody && !(rigidbody.mass <= collide.rigidbody.mass) )
		{
			if ( collide.gameObject.GetComponent(typeof(Consume)) || collide.gameObject.GetComponent(typeof(Nebula)) )
			{			
				if ( ((Health)transform.GetComponent(typeof(Health))) ) { initHealth = ((Health)transform.GetComponent(typeof(Health))).maxHealth; }
				else if ( ((MicroHealth)transform.GetComponent(typeof(MicroHealth))) ) { initHealth = ((MicroHealth)transform.GetComponent(typeof(MicroHealth))).maxHealth; }			

				// Planet-tagged bodies are removed without adding their mass.
				if ( collide.transform.tag != "Planet" ) { rigidbody.mass = rigidbody.mass+collide.rigidbody.mass; }
			
				// Growth follows the square root of the mass ratio: mass 100 absorbing 300 gives a
				// ratio of 4, so the target scale doubles.
				newScale = Mathf.Sqrt(rigidbody.mass/initMass)*initScale;
			
				if ( ((Res)transform.GetComponent(typeof(Res))) && ((Res)collide.transform.GetComponent(typeof(Res))) ) 
				{
					((Res)transform.GetComponent(typeof(Res))).metal = ((Res)transform.GetComponent(typeof(Res))).metal + ((Res)collide.transform.GetComponent(typeof(Res))).metal;
					// Max values grow only when they are already nonzero, so a zero cap stays
					// zero.
					if ( ((Res)transform.GetComponent(typeof(Res))).maxMetal != 0 ) { ((Res)transform.GetComponent(typeof(Res))).maxMetal = ((Res)transform.GetComponent(typeof(Res))).maxMetal + ((Res)collide.transform.GetComponent(typeof(Res))).maxMetal; }
			
					((Res)transform.GetComponent(typeof(Res))).hydrogen = ((Res)transform.GetComponent(typeof(Res))).hydrogen + ((Res)collide.transform.GetComponent(typeof(Res))).hydrogen;
					if ( ((Res)transform.GetComponent(typeof(Res))).maxHydrogen != 0 ) { ((Res)transform.GetComponent(typeof(Res))).maxHydrogen = ((Res)transform.GetComponent(typeof(Res))).maxHydrogen + ((Res)collide.transform.GetComponent(typeof(Res))).maxHydrogen; }
				}
			
				if ( particles ) { particles.emissionRate = rigidbody.mass/initMass*particles.emissionRate; }
			
				// Bodies with health are ended through their Death handler, after their hb object
				// is destroyed; others are destroyed outright, or through the camera in
				// Multiplayer.
				if ( collide.gameObject.GetComponent("Health") ) 
				{ 
					UnityEngine.Object.Destroy(((Health)collide.gameObject.GetComponent("Health")).hb);
					if ( Application.loadedLevelName == "Multiplayer" ) { Camera.main.SendMessage("DestroyObj", collide.gameObject); }
					collide.gameObject.SendMessage("Death");
				}
				
				else if ( collide.gameObject.GetComponent("MicroHealth") ) 
				{ 
					if ( Application.loadedLevelName == "Multiplayer" ) { Camera.main.SendMessage("DestroyObj", collide.gameObject); }
					collide.gameObject.SendMessage("Death");
				}
			
				else if ( Application.loadedLevelName != "Multiplayer" ) { Destroy(collide.gameObject); }
				else { Camera.main.SendMessage("DestroyObj", collide.gameObject ); }
				
				if ( ((Health)transform.GetComponent(typeof(Health))) )
				{
					// Keeps the health fraction and adds 20 percent, capped at full: half of 100
					// health with a mass ratio of 4 becomes a max of 200 and a current of 120.
					float initPercent = ((Health)transform.GetComponent(typeof(Health))).curHealth/((Health)transform.GetComponent(typeof(Health))).maxHealth;
					
					((Health)transform.GetComponent(typeof(Health))).maxHealth = Mathf.Sqrt(rigidbody.mass/initMass)*initHealth;
					
					float curPercent = initPercent*1.2f;
					if ( !(curPercent <= 1)) { curPercent = 1; }
					
					((Health)transform.GetComponent(typeof(Health))).curHealth = ((Health)transform.GetComponent(typeof(Health))).maxHealth*curPercent;
				}
				
				else if ( ((MicroHealth)transform.GetComponent(typeof(MicroHealth))) )
				{
					float initPercent = ((MicroHealth)transform.GetComponent(typeof(MicroHealth))).curHealth/((MicroHealth)transform.GetComponent(typeof(MicroHealth))).maxHealth;
					
					((MicroHealth)transform.GetComponent(typeof(MicroHealth))).maxHealth = Mathf.Sqrt(rigidbody.mass/initMass)*initHealth;
					
					float curPercent = initPercent*1.2f;
					if ( !(curPercent <= 1)) { curPercent = 1; }
					
					((MicroHealth)transform.GetComponent(typeof(MicroHealth))).curHealth = ((MicroHealth)transform.GetComponent(typeof(MicroHealth))).maxHealth*curPercent;
				}
				
				// Lets components on this object and its children reset their own baselines; no
				// receiver is required.
				transform.BroadcastMessage("SetInits", SendMessageOptions.DontRequireReceiver);
			}	
		}
	}
	
	
	public void Main() {
	}
}
