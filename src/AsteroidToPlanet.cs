/*
 * Turns this body into a randomly chosen planet prefab once its mass grows large for its size,
 * carrying over its mass, velocity and metal. Outside the Multiplayer level it spawns the planet
 * itself; inside it, it hands the same values to the main camera's message handlers, which spawn
 * the planet.
 */
using System;
using UnityEngine;

[Serializable]
public class AsteroidToPlanet : MonoBehaviour
{
	public float pRatio = 200f;
	public bool collapsing;
	public GameObject[] planets;
	public int randPlanet;

	public AsteroidToPlanet() {
	}

	virtual public void Update()
	{		
		// Triggers once mass divided by scale reaches pRatio: scale 2 with mass 400 gives 200 and
		// collapses.
		if ( !(rigidbody.mass/transform.localScale.x < pRatio) && !collapsing ) { Collapse(); }
	}

	virtual public void Collapse()
	{
		randPlanet = UnityEngine.Random.Range(0, planets.Length);
		Camera.main.BroadcastMessage("Notify", transform.name + " Became Planet " + planets[randPlanet].name);
		
		string initName = planets[randPlanet].name;
		// Scales the prefab by the square root of this mass over 15 times the prefab's mass: mass
		// 600 against prefab mass 10 gives a factor of 2.
		Vector3 initScale = planets[randPlanet].transform.localScale*Mathf.Sqrt(rigidbody.mass/(planets[randPlanet].rigidbody.mass*15));
		Vector2 initMetal = new Vector2(((Res)GetComponent(typeof(Res))).metal, ((Res)GetComponent(typeof(Res))).maxMetal);
		
		if ( Application.loadedLevelName != "Multiplayer" )
		{
			GameObject newObject = (GameObject)Instantiate(planets[randPlanet], transform.position, transform.rotation);
			
			newObject.transform.localScale = initScale;
			newObject.name = initName;
			newObject.rigidbody.mass = rigidbody.mass;
			newObject.SendMessage("SetMetal", initMetal);
			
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
			Camera.main.SendMessage("SetMetal", initMetal);
			Camera.main.SendMessage("SpawnObj", planets[randPlanet]);
			Camera.main.SendMessage("DestroyObj", gameObject);
		}
	}

	public void Main() {
	}
}
