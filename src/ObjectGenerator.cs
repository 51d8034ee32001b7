/*
 * Spawns a random batch of randomly chosen prefabs at start, each at a random point in the box
 * between offset1 and offset2 around this object, with a random rotation. One random factor scales
 * each object's size, mass, metal and hydrogen. Outside the Multiplayer level it instantiates and
 * pushes them itself; inside it, it sends each object's values to the main camera before asking it
 * to spawn.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectGenerator : MonoBehaviour
{
	public Vector3 offset1;
	public Vector3 offset2;
	private int number = 5;
	public int minNumber = 5;
	public int maxNumber = 10;
	public GameObject[] objects;
	private int weight = 15;
	public float variance = 0.5f;
	public float randomForce = 50;
	public float randomForceVariance = 0.5f;
	
	virtual public void Start()
	{
		// Integer Range excludes its upper bound, hence the +1: min 5 and max 10 yield 5 to 10
		// objects.
		number = UnityEngine.Random.Range(minNumber, maxNumber+1);
		for ( int i = 0 ; i < number ; i++ )
		{
			Vector3 initPos = transform.position + new Vector3(UnityEngine.Random.Range(offset1.x, offset2.x), UnityEngine.Random.Range(offset1.y, offset2.y), UnityEngine.Random.Range(offset1.z, offset2.z));
			// Whole-degree angles from 0 to 359 on each axis.
			Quaternion initRot = Quaternion.Euler(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360));
			int randObj = UnityEngine.Random.Range(0, objects.Length);
			// The factor lies between 1 - variance and 1 + variance: 0.5 gives 0.5 to 1.5.
			float rand = UnityEngine.Random.Range(-variance, variance) + 1;
			Vector3 initScale = rand*objects[randObj].transform.localScale;
			string initName = objects[randObj].name;
			float initMass = 0;
			if ( objects[randObj].rigidbody ) { initMass = objects[randObj].transform.rigidbody.mass * rand; }
			float initMetal = 0;
			float initHydrogen = 0;
			if ( objects[randObj].GetComponent(typeof(Res)) )
			{
				initMetal = ((Res)objects[randObj].GetComponent(typeof(Res))).metal*rand;
				initHydrogen = ((Res)objects[randObj].GetComponent(typeof(Res))).hydrogen*rand;
			}

			if ( Application.loadedLevelName != "Multiplayer" )
			{
				GameObject newObject = (GameObject)Instantiate(objects[randObj], initPos, initRot);
				
				newObject.transform.localScale = initScale;
				newObject.name = initName;
			
				if ( newObject.rigidbody ) 
				{ 
					newObject.transform.rigidbody.mass = initMass; 
			
					// With randomForceVariance below 1 every component is positive, so pushes
					// point into the positive octant; randomForce 50 and variance 0.5 give
					// components of 25 to 75.
					float randX = (1 + UnityEngine.Random.Range(-randomForceVariance, randomForceVariance))*randomForce;
					float randY = (1 + UnityEngine.Random.Range(-randomForceVariance, randomForceVariance))*randomForce;
					float randZ = (1 + UnityEngine.Random.Range(-randomForceVariance, randomForceVariance))*randomForce;
			
					// The magnitude is drawn separately from the direction, in the same 25 to 75
					// range for those settings.
					float totalForce = (1 + UnityEngine.Random.Range(-randomForceVariance, randomForceVariance))*randomForce;
			
					newObject.rigidbody.AddForce((new Vector3(randX, randY, randZ)).normalized*totalForce);
				}
			
				if ( newObject.GetComponent(typeof(Res)) )
				{
					((Res)newObject.GetComponent(typeof(Res))).metal = initMetal;
					((Res)newObject.GetComponent(typeof(Res))).hydrogen = initHydrogen;
				}
			}
			
			else
			{
				Camera.main.SendMessage("SetPos", initPos);
				Camera.main.SendMessage("SetRot", initRot);
				Camera.main.SendMessage("SetScale", initScale);
				Camera.main.SendMessage("SetName", initName);
				
				// A zero mass, from a prefab without a rigidbody, is not sent.
				if ( initMass != 0 ) { Camera.main.SendMessage("SetMass", initMass); }
				
				if ( initMetal != 0 ) 
				{ 
					Camera.main.SendMessage("SetMetal", new Vector2(initMetal, ((Res)objects[randObj].GetComponent(typeof(Res))).maxMetal));
					Camera.main.SendMessage("SetHydrogen", new Vector2(initHydrogen, ((Res)objects[randObj].GetComponent(typeof(Res))).maxHydrogen));
				}
			
				Camera.main.SendMessage("SpawnObject", objects[randObj]);
			}
		}
	}
	
	public void Main() {
	}
}
