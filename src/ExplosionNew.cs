/*
 * Spreads a blast as a growing trigger volume instead of one overlap test. Start shrinks the
 * object and makes its collider a trigger. Update grows it toward radius, which fires
 * OnTriggerEnter on each collider as the edge reaches it. Each entry gets damage by pivot
 * distance, clamped at zero, plus force. Light and self-removal follow the particle count, as in
 * the other explosions.
 */
using UnityEngine;

[System.Serializable]
public class ExplosionNew : MonoBehaviour {

	public float radius;
	public float power;
	public float maxDamage;
	public float particleLight;
	public int minCutoff = 0;
	public float startTime;
	public AudioClip sound;
	public float soundVol;
	public bool removeOn0Part;
	public float grow;
	
	public ExplosionNew() {
		radius = 5.0f;
		power = 10.0f;
		maxDamage = 100.0f;
		particleLight = 0.01f;
		soundVol = 1.0f;
		removeOn0Part = true;
		grow = 60;
	}
	
	public void Start() {
		
		// The explosion has to start small so that targets are met as it grows, not all on the
		// first physics step.
		transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		transform.collider.isTrigger = true;
		
		startTime = Time.time;
		
		if (sound)
			audio.PlayOneShot(sound, soundVol);
		
	}
	
	public void Update() {
		
		//Grow Up To Radius
		if (!(transform.localScale.x >= radius)){
			// Growth is per second, so with grow 60 the scale goes from 0.1 to 5 in about 0.08 s.
			// The last step can overshoot radius slightly.
			var newScale = transform.localScale.x + (grow * Time.deltaTime);
			transform.localScale = new Vector3(newScale, newScale, newScale);
		}
			
		
		if ((transform.light != null) && (particleSystem.particleCount > minCutoff))
			gameObject.light.intensity = ((particleSystem.particleCount - minCutoff) * particleLight);

		if(!(Time.time < startTime + 0.25f))
			if ((particleSystem.particleCount == 0) && removeOn0Part)
				Destroy(gameObject);
		
	}
	
	public void OnTriggerEnter(Collider hit) {
		print("hit");
		
		var center = transform.position;
			
		var distance = Vector3.Distance(hit.transform.position, center);
		// Targets met early, near the center, take close to maxDamage. A pivot farther away than
		// radius yields a negative value, which is clamped next.
		var damage = (((radius - distance) / radius) * maxDamage);

		if (!(damage >= 0)) damage = 0;
		
		hit.gameObject.SendMessageUpwards("Damage", damage, SendMessageOptions.DontRequireReceiver);
			
		// Each collider that enters the trigger is pushed once per entry. A body that leaves and
		// re-enters is hit again.
		if (hit.rigidbody)
			hit.rigidbody.AddExplosionForce(power, center, radius, 5.0f);
		
	}
}
