/*
 * Breaks a destroyed planet into number randomly chosen chunk prefabs when it starts, splitting
 * mass and metal among them. Health creates this object and sets totalMass, metal, emitRadius,
 * avgSize and planet before Start runs.
 */
using UnityEngine;

[System.Serializable]
public class PlanetChunks : MonoBehaviour
{
	public Color color1;
	public Color color2;

	public GameObject[] chunks;
	public int number = 5;
	public float avgSize = 1.35f;
	public float randSize = 0.35f;
	public float metal = 0.0f;
	public float randMetal = 0.25f;
	public float totalMass = 0.0f;
	public float randMass = 0.25f;
	public float avgHealth = 160.0f;

	float remainingMass = 0.0f;

	public float chunkForce = 200.0f;

	public float emitRadius = 10.0f;

    public string planet;
	
	public virtual void Start () 
	{
		Chunks();
	}

	public virtual void Chunks()
	{
		remainingMass = totalMass;
		
		int k;
		
		for (k = 0; k < number; k++)
		{
			//Pretty self explanatory. Take from list of chunks and generate as many as we need:
			int chunkIndex = Random.Range(0, chunks.Length);
			// The spawn point lies in a cube of half-width emitRadius around this object; chunks
			// must hold at least one prefab.
			Vector3 offset = new Vector3(Random.Range(-emitRadius, emitRadius), Random.Range(-emitRadius, emitRadius), Random.Range(-emitRadius, emitRadius));
			string chunkName = planet + " Chunk " + (k + 1).ToString();
			
			float sizeRandMod = Random.Range(-randSize, randSize);
			
			Vector3 chunkScale = chunks[chunkIndex].transform.localScale * avgSize;
			// One jitter value per chunk drives its scale, mass, metal and health together.
			chunkScale = chunkScale * (1 + sizeRandMod);
			
			float tMass = totalMass / number;
			// For example, totalMass 100, number 5, randSize 0.35 and jitter 0.1 give 20 * 0.75 =
			// 15.
			float mass = (tMass * (1.0f - randSize + sizeRandMod));
			
			
			// Like mass, metal takes the even share times (1 - randMetal + jitter), so a larger
			// chunk holds more metal.
			float chunkMetal = metal / number * (1.0f - randMetal + sizeRandMod);
			
			
			float forceMod = chunkForce * avgSize;
			
			
			// For example, avgHealth 160 with jitter 0.1 gives 176.
			float hp = avgHealth * (1 + sizeRandMod);
			
			
			// Each channel is picked independently between color1 and color2.
			float red = Random.Range(color1.r, color2.r);
			float grn = Random.Range(color1.g, color2.g);
			float blu = Random.Range(color1.b, color2.b);
			float alp = Random.Range(color1.a, color2.a);
			
			Color mColor = new Color(red, grn, blu, alp);
			
			GameObject chunk;			
			
			if(Application.loadedLevelName != "Multiplayer")
			{
				chunk = (GameObject)Instantiate(chunks[chunkIndex], transform.position + offset, transform.rotation);
				chunk.rigidbody.mass = mass;
				((Res)chunk.GetComponent("Res")).metal = chunkMetal;
				((MicroHealth)chunk.GetComponent("MicroHealth")).maxHealth = hp;
				((MicroHealth)chunk.GetComponent("MicroHealth")).curHealth = hp;
				chunk.name = chunkName;
				chunk.transform.localScale = chunkScale;
				// Pushes chunks out from the planet's centre, reaching three times emitRadius.
				chunk.rigidbody.AddExplosionForce(forceMod, transform.position, emitRadius * 3.0f);
				chunk.renderer.material.SetColor("_Color", mColor);
			}
			else
			{
				Camera.main.SendMessage("SetPos", transform.position + offset);
				Camera.main.SendMessage("SetRot", transform.rotation);
				Camera.main.SendMessage("SetMass", mass);
				// Metal is sent with the prefab's maxMetal as (metal, max), the layout
				// Res.SetMetal reads.
				Camera.main.SendMessage("SetMetal", new Vector2(chunkMetal, ((Res)chunks[chunkIndex].GetComponent("Res")).maxMetal));
				Camera.main.SendMessage("SetHealth", new Vector2(hp, hp));
				Camera.main.SendMessage("SetName", chunkName);
				Camera.main.SendMessage("SetMass", mass);
				
				Camera.main.SendMessage("SpawnObject", chunks[chunkIndex]);
			}
		}
	}
	
}
