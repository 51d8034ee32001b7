/*
 * Drives a particle-cloud nebula from the hydrogen in its Res component. Awake picks a gradient
 * colour, sizes the cloud, and runs the star check. Update eases the scale toward newScale and
 * drifts the colour. It also shuts off emission and the collider when hydrogen is gone and
 * destroys the object once its particles have died out. Colliding with a lighter nebula mixes in
 * that nebula's colour and resizes this one. NewNebula spawns a colour-mutated offspring, either
 * directly or, in the Multiplayer scene, through messages to the main camera. StarCheck passes
 * clusters of live nebulae nearby to the camera's MakeStar.
 */
using System;
using UnityEngine;

[Serializable]
public class Nebula : MonoBehaviour
{
	private float initHydrogen;

	/// <summary>
	/// The particle emission rate read at Awake. Rescale multiplies this base by 1 to 3.
	/// </summary>
	private int initERate;

	private float initHealth;

	public Vector3 initScale;

	private ParticleSystem particles;

	public Vector3 newScale;

	public GameObject nebula;

	public int starNumber = 15;

	public float starRadius = 50f;

	public float blendWait = 25f;

	public float blendRand = 0.5f;

	private float lastBlend;

	private float nextBlend;

	private float lastSpeed;

	private float startTime;

	public Color nebColor;

	public float mutationRand = 0.1f;

	public float gradient;

	public float[] gMarks;

	public Color[] colors;

	private Color nebulaColor;

	public virtual void Awake()
	{
		particles = (ParticleSystem)transform.GetComponent(typeof(ParticleSystem));
		// This must be read before Rescale, which overwrites the emission rate using it.
		initERate = (int)particles.emissionRate;
		Rescale();
		ResetInits();
		startTime = Time.time;
		particles.startColor = nebColor;
		SetColor();
	}

	public virtual void Update()
	{
		float hydrogen = ((Res)transform.GetComponent(typeof(Res))).hydrogen;
		// Infinity and zero both mean no target. Otherwise the scale closes 7.5% of the remaining
		// gap each frame.
		if (newScale != new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity) && newScale != Vector3.zero)
			transform.localScale = Vector3.Lerp(transform.localScale, newScale, .075f);
		// The 0.35 s grace gives a new system time to emit before an empty particle count counts
		// as dead.
		if (particles.particleCount <= 0 && !(Time.time <= startTime + .35f))
			UnityEngine.Object.Destroy(gameObject);
		if (!(hydrogen > 0)) {
			particles.emissionRate = 0;
			transform.collider.active = false;
		}
		// Colours brighter than a channel sum of 0.25 jitter each channel by up to ±1% per frame.
		// Darker ones gain 0.05 per channel per frame.
		if (!(nebColor.r + nebColor.g + nebColor.b <= 0.25f))
		{
			float r = nebColor.r * (1 + UnityEngine.Random.Range(-0.01f,0.01f));
			float g = nebColor.g * (1 + UnityEngine.Random.Range(-0.01f,0.01f));
			float b = nebColor.b * (1 + UnityEngine.Random.Range(-0.01f,0.01f));
			nebColor = new Color(r, g, b, nebColor.a);
		}
		else
			nebColor = new Color(nebColor.r + 0.05f, nebColor.g + 0.05f, nebColor.b + 0.05f, nebColor.a);
		
		// The particle colour trails nebColor, closing roughly 15% of the gap per second of frame
		// time.
		particles.startColor = Color.Lerp(particles.startColor, nebColor, Time.deltaTime * .15f);
	}

	public virtual void OnCollisionEnter(Collision collide)
	{
		// Only the strictly heavier body of the pair reacts, and with equal masses neither does.
		if (collide.rigidbody != null && !(transform.rigidbody.mass <= collide.rigidbody.mass))
		{
			if (collide.gameObject.GetComponent(typeof(Nebula)) != null)
			{
				Color value = collide.transform.particleSystem.startColor;
				// Each channel, alpha included, becomes 70% own colour and 30% the other nebula's.
				nebColor = new Color(nebColor.r * .7f + value.r * .3f, nebColor.g * .7f + value.g * .3f, nebColor.b * .7f + value.b * .3f, nebColor.a * .7f + value.a * .3f);
				Rescale();
				ResetInits();
				transform.BroadcastMessage("SetInits", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void NewNebula(float extraHydrogen)
	{
		float spread = 7.5f;
		// Range(1,3) returns 1 or 2, so the last factor is -1 or +1. At scale 1 with a roll of 2,
		// the offset is +30 to +37.5.
		float offsetX = UnityEngine.Random.Range(30f, 30f + spread) * transform.localScale.x * ((UnityEngine.Random.Range(1, 3) * 2) - 3);
		float offsetY = UnityEngine.Random.Range(30f, 30f + spread) * transform.localScale.y * ((UnityEngine.Random.Range(1, 3) * 2) - 3);
		float offsetZ = UnityEngine.Random.Range(30f, 30f + spread) * transform.localScale.z * ((UnityEngine.Random.Range(1, 3) * 2) - 3);
		Vector3 offset = new Vector3(offsetX, offsetY, offsetZ);
		Quaternion rotation = Quaternion.Euler(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360));
		if (UnityEngine.Application.loadedLevelName != "Multiplayer")
		{
			GameObject clone = (GameObject)UnityEngine.Object.Instantiate(nebula, transform.position + offset, rotation);
			((Res)clone.GetComponent(typeof(Res))).hydrogen = extraHydrogen;
			clone.name = "Nebula";
			// The offspring differs from the parent by up to ±mutationRand per colour channel and
			// a quarter of that in alpha.
			float dr = UnityEngine.Random.Range(-mutationRand, mutationRand);
			float dg = UnityEngine.Random.Range(-mutationRand, mutationRand);
			float db = UnityEngine.Random.Range(-mutationRand, mutationRand);
			float da = 0.25f * UnityEngine.Random.Range(-mutationRand, mutationRand);
			Color childColor = new Color(nebColor.r + dr, nebColor.g + dg, nebColor.b + db, nebColor.a + da);
			((Nebula)clone.GetComponent(typeof(Nebula))).nebColor = childColor;
		}
		else
		{
			// Hydrogen is sent as a pair of the offspring's amount and this nebula's maximum, then
			// the position, then the prefab to spawn.
			Camera.main.SendMessage("SetHydrogen", new Vector2(extraHydrogen, ((Res)transform.GetComponent(typeof(Res))).maxHydrogen));
			Camera.main.SendMessage("SetPos", transform.position + offset);
			Camera.main.SendMessage("SpawnObject", nebula);
		}
		ResetInits();
	}

	public virtual void ResetInits()
	{
		initHydrogen = ((Res)transform.GetComponent(typeof(Res))).hydrogen;
		StarCheck();
	}

	public virtual void Rescale()
	{
		float hydrogen = ((Res)transform.GetComponent(typeof(Res))).hydrogen;
		float maxHydrogen = ((Res)transform.GetComponent(typeof(Res))).maxHydrogen;
		if (!(hydrogen <= maxHydrogen))
			hydrogen = maxHydrogen;
		// Hydrogen is clamped to the maximum, so the scale runs 0.15 to 2.15, the mass 30 to 110,
		// and the emission 1x to 3x base. At half the maximum these are 1.15, 70 and 2x.
		float scale = (hydrogen / maxHydrogen * 2f) + 0.15f;
		newScale = new Vector3(scale, scale, scale);
		transform.rigidbody.mass = (hydrogen / maxHydrogen * 80f) + 30;
		particles.emissionRate = (1 + (hydrogen / maxHydrogen * 2)) * initERate;
	}

	public virtual void StarCheck()
	{
		// Nebulae tagged "Nebula" count when they are within starRadius and still hold hydrogen.
		// Once at least starNumber qualify, the whole list goes to MakeStar.
		GameObject[] nebulaObjects = GameObject.FindGameObjectsWithTag("Nebula");
		GameObject[] nearby = null;
		var localList = new UnityScript.Lang.Array();
		foreach (GameObject cloud in nebulaObjects)
		{
			if (!(Vector3.Distance(cloud.transform.position, transform.position) > starRadius) && !(((Res)cloud.GetComponent(typeof(Res))).hydrogen <= 0))
				localList.Push(cloud);
		}
		nearby = (GameObject[])localList.ToBuiltin(typeof(GameObject));
		if (localList.length >= starNumber)
			Camera.main.SendMessage("MakeStar", nearby, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Averages the start colours of live nebulae within 150 units, each weighted by its distance,
	/// so one at distance 0 adds nothing. Own colour then moves 40% toward that average; for
	/// example, red 1.0 against an average of 0.5 becomes 0.8.
	/// </summary>
	public virtual void BlendColor()
	{
		var nebCollection = GameObject.FindGameObjectsWithTag("Nebula");
		
		GameObject[] nearby = null;
		var localList = new UnityScript.Lang.Array();
		float searchRange = 150f;
		Color newNeb = new Color();
		var cumColor = new Vector4();
		float w = 0;
		float d = 0;
			
		foreach (GameObject cloud in nebCollection)
		{
			if(!(Vector3.Distance(cloud.transform.position, transform.position) > searchRange) && !(((Res)cloud.GetComponent(typeof(Res))).hydrogen <= 0)) 
			{
				localList.Push(cloud);
				Color cloudColor = cloud.particleSystem.startColor;
				d = Vector3.Distance(cloud.transform.position, transform.position);
				w += d;
				cumColor = new Vector4(
					cumColor.x + (cloudColor.r * d), cumColor.y + (cloudColor.g * d), cumColor.z + (cloudColor.b * d), cumColor.w + (cloudColor.a * d));
				
			}
		}
		
		// An all-zero sum means no coloured neighbours were found, and it also stops a divide by a
		// zero weight.
		if(cumColor != Vector4.zero){
			newNeb = new Color(cumColor.x / w, cumColor.y / w, cumColor.z / w, cumColor.w / w);
		
			float r2 = (nebColor.r * 0.6f) + (newNeb.r * 0.4f);
			float g2 = (nebColor.g * 0.6f) + (newNeb.g * 0.4f);
			float b2 = (nebColor.b * 0.6f) + (newNeb.b * 0.4f);
			float a2 = (nebColor.a * 0.6f) + (newNeb.a * 0.4f);
			nebColor = new Color(r2, g2, b2, a2);
			particles.startColor = nebColor;
		}
	}

	public virtual void SetColor()
	{
		var colorSet = false;

		// gMarks must rise in step with colors, and gMarks[0] must be at most 0 so that i is never
		// 0. With marks 0, 50, 100 and a point of 75, i is 2 and blend is 0.5, giving an even mix
		// of the last two colours.
		gradient = UnityEngine.Random.Range(0f, 100f);

		for (var i = 0; i < colors.Length; i++) {
			// Only the first mark above the point is used; colorSet blocks later matches.
			if (!(gMarks[i] <= gradient || colorSet)) {
				var span = gMarks[i] - gMarks[i-1];
				var blend = (gradient - gMarks[i-1]) / span;
				if (!(blend <= 1))
					blend = 1;
				nebulaColor.r = (colors[i].r * blend) + (colors[i-1].r * (1 - blend));
				nebulaColor.g = (colors[i].g * blend) + (colors[i-1].g * (1 - blend));
				nebulaColor.b = (colors[i].b * blend) + (colors[i-1].b * (1 - blend));
				nebulaColor.a = (colors[i].a * blend) + (colors[i-1].a * (1 - blend));
				nebColor = nebulaColor;
				particles.startColor = nebColor;
				colorSet = true;
			}
		}
	}

	public virtual void Main()
	{
	}
}
