/*
 * Deals falloff damage and physics force to colliders inside radius once at start, with an
 * optional one-shot sound. Each frame it then sets light intensity from the particle count and
 * destroys itself when emission ends. Damage here is measured to each target's pivot and never
 * goes below zero.
 */
using UnityEngine;

[System.Serializable]
public class Explosion1 : MonoBehaviour {
	
	public float radius;
	public float power;
	public float maxDamage;
	public float particleLight;
	public int minCutoff = 0;
	public float startTime;
	public AudioClip sound;
	public float soundVol;
	public bool removeOn0Part;
	
	public Explosion1() {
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
			
			// Distance is measured to the target's pivot, so a large body whose pivot lies outside
			// the radius takes no damage rather than negative damage.
			var distance = Vector3.Distance(hit.transform.position, center);
			var damage = (((radius - distance) / radius) * maxDamage);
			// For example, radius 5 with a pivot 7 away gives (-2/5)*100 = -40, which is raised to
			// 0.
			if (!(damage >= 0)) damage = 0;
			
			// SendMessageUpwards also reaches Damage handlers on the hit's parents, such as a
			// device whose collider is on a child object.
			hit.gameObject.SendMessageUpwards("Damage", damage, SendMessageOptions.DontRequireReceiver);
			
			// The push uses the full radius and power no matter how much damage was dealt, so a
			// body with zero damage can still be pushed.
			if (hit.rigidbody)
				hit.rigidbody.AddExplosionForce(power, center, radius, 5.0f);
			
			
		}
	}
	
	public void Update() {
		
		if ((transform.light != null) && (particleSystem.particleCount > minCutoff))
			gameObject.light.intensity = ((particleSystem.particleCount - minCutoff) * particleLight);
		
		// Removal waits 0.25 s after Start so that an empty system at spawn does not end the
		// explosion at once.
		if(!(Time.time < startTime + 0.25f))
			if ((particleSystem.particleCount == 0) && removeOn0Part)
				Destroy(gameObject);
		
	}
}
