/*
 * Applies one-off blast damage and force to every collider within radius when the object starts,
 * and plays an optional sound. Each frame it then drives the light from the live particle count,
 * and it removes the object once the particles have run out.
 */
using UnityEngine;

[System.Serializable]
public class Explosion : MonoBehaviour {

	public float radius;
	public float power;
	public float maxDamage;
	public float particleLight;
	public int minCutoff = 0;
	public float startTime;
	public AudioClip sound;
	public float soundVol;
	public bool removeOn0Part;
	
	public Explosion() {
		radius = 5.0f;
		power = 10.0f;
		maxDamage = 100.0f;
		particleLight = 0.01f;
		soundVol = 1.0f;
		removeOn0Part = true;
	}

	public void Start() {
		startTime = Time.time;
			
		if (sound)
			audio.PlayOneShot(sound, soundVol);
		
		var center = transform.position;
		var parts = Physics.OverlapSphere(center, radius);
		foreach (Collider hit in parts) {
			if (hit == null) {
			continue;
			}
			
			// Distance is taken to the nearest point of the hit's bounds, so a large body touching
			// the sphere counts as close. For example, radius 5 and distance 2 give (3/5)*100 = 60
			// damage.
			var distance = Vector3.Distance(hit.ClosestPointOnBounds(transform.position), center);
			var damage = (((radius - distance) / radius) * maxDamage);

			// Only scripts on the hit object itself receive Damage; with DontRequireReceiver,
			// objects without that method are skipped without error.
			hit.gameObject.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
			
			// The last argument, 5, is the upwards modifier, which makes the push lift bodies as
			// well as shove them outward.
			if (hit.rigidbody)
				hit.rigidbody.AddExplosionForce(power, center, radius, 5.0f);
		}
		
	}
	
	public void Update() {
		// With 150 particles, minCutoff 0 and particleLight 0.01, the intensity becomes 1.5; at or
		// below the cutoff, the last intensity is kept.
		if ((transform.light != null) && (particleSystem.particleCount > minCutoff))
			gameObject.light.intensity = ((particleSystem.particleCount - minCutoff) * particleLight);

		// The 0.25 s grace period keeps a system that has not emitted yet from being removed on
		// its first frame.
		if (!(Time.time < startTime + 0.25f))
			if ((particleSystem.particleCount == 0) && removeOn0Part)
				Destroy(gameObject);
	}
}
