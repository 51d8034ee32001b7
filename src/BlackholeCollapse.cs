/*
 * Shrinks a dense body and, once the shrinking ends, replaces it with a black hole prefab that
 * keeps its mass and velocity. On Death it instead picks a black hole, a white dwarf or nothing,
 * by mass. In the Multiplayer level the replacement goes through messages to the main camera
 * rather than local spawning.
 */
using System;
using UnityEngine;

[Serializable]
public class BlackholeCollapse : MonoBehaviour
{
	public float bhRatio = 500f;
	public float collapseRate = 0.75f;
	public bool collapsing;
	public GameObject blackHole;
	public GameObject whiteDwarf;
	public float snI = 7500f;
	public float snII = 12500f;

	public BlackholeCollapse() {
	}

	virtual public void Update()
	{
		// Density test: at scale 0.2 the divisor is 0.04, so mass 400 gives 20 / 0.04 = 500 and
		// starts the collapse.
		if ( !(Mathf.Sqrt(rigidbody.mass)/Mathf.Pow(transform.localScale.x, 2) < bhRatio) && !collapsing ) { collapsing = true; }
		if ( collapsing )
		{
			if ( !(transform.localScale.x <= 0.01f ) )
			{
				// The shrink slows as the body gets smaller: scale 1, rate 0.75 and a 0.02 s frame
				// remove 0.015.
				float scaleRate = collapseRate*Mathf.Sqrt(transform.localScale.x)*Time.deltaTime;
				float newScale = transform.localScale.x-scaleRate;
				
				// Clamps at 0.01 so that the next frame reaches the Collapse branch instead of
				// going negative.
				if ( !(newScale > 0) ) { newScale = 0.01f; }
				
				transform.localScale = new Vector3(newScale, newScale, newScale);
			}
			
			else
			{
				Collapse();
			}
		}
	}

	virtual public void Collapse()
	{
		string initName = name + "'s Black Hole";
		Vector3 initScale = blackHole.transform.localScale*Mathf.Sqrt(rigidbody.mass/(blackHole.rigidbody.mass * 0.5f));
		
		Camera.main.BroadcastMessage("Notify", transform.name + " Collapsed Into A Black Hole");
		
		if ( Application.loadedLevelName != "Multiplayer" )
		{
			GameObject newObject = (GameObject)Instantiate(blackHole, transform.position, transform.rotation);
		
			newObject.transform.localScale = initScale;
			newObject.name = initName;
			newObject.rigidbody.mass = rigidbody.mass;
		
			newObject.rigidbody.AddForce(transform.rigidbody.velocity, ForceMode.VelocityChange);
			
			Destroy(gameObject);
		}
		
		else
		{
			Camera.main.SendMessage("SetName", initName);			
			Camera.main.SendMessage("SetScale", initScale);
			Camera.main.SendMessage("SetPos", transform.position);
			Camera.main.SendMessage("SetRot", transform.rotation);
			Camera.main.SendMessage("SetMass", rigidbody.mass);
			
			Camera.main.SendMessage("SpawnObj", blackHole);
			Camera.main.SendMessage("DestroyObj", gameObject);
		}
	}

	virtual public void Death()
	{
		// A mass of at least snII becomes a black hole, and at least snI a white dwarf spawned at
		// this position; lighter bodies leave nothing.
		if ( !(rigidbody.mass < snII) ) { Collapse(); }
		else if ( !(rigidbody.mass < snI) ) 
		{
			GameObject newObject = (GameObject)Instantiate(whiteDwarf, transform.position, transform.rotation);
		
			newObject.transform.localScale = newObject.transform.localScale*Mathf.Sqrt(rigidbody.mass/(newObject.rigidbody.mass * 0.5f));
			newObject.name = name + "'s White Dwarf";
			newObject.rigidbody.mass = rigidbody.mass;
			
			Camera.main.BroadcastMessage("Notify", transform.name + " Created A White Dwarf");
		}
	}

	public void Main() {
	}
}
