using UnityEngine;

[System.Serializable]
public class ExplosiveDevice : MonoBehaviour {

	public float delay;
	private float deathTime;
	public GameObject explosion;
	public bool explOnCol;
	public float health;
	private bool exploded;
	
	public ExplosiveDevice() {
		delay = 5.0f;
		deathTime = Mathf.Infinity;
		health = 15.0f;
	}

	public void Start() {
		// The fuse runs from Start; an infinite deathTime before that keeps Update from exploding
		// early.
		deathTime = (Time.time + delay);
	}
	
	public void Update () {
	
		//Check if the device has been alive for delay amount of time, if so, blow up
		if(!(Time.time < deathTime)){
			Explode();
		}
	
	}
	
	public void OnCollisionEnter(Collision collide) {
		if (explOnCol){
			Explode();
		}
	}
	
	public void Damage (float damage) {
		health -= damage;
		// Damage can set off the device before its timer runs out, for example when a nearby
		// explosion reaches it.
		if (!(health > 0)){
			Explode();
		}
	}
	
	/// <summary>
	/// The object is destroyed here, which keeps a second explosion from being spawned on a later
	/// frame; exploded keeps one from being spawned in the same frame.
	/// </summary>
	public void Explode() {
		if (exploded) return;
		exploded = true;
		Instantiate(explosion, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
