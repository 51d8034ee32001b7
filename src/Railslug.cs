/*
 * Projectile that, on each collision, sends damage times its mass up the hierarchy of whatever it
 * hits. When timesOut is set, it destroys itself once its lifetime runs out.
 */
using UnityEngine;

public class Railslug : MonoBehaviour {
	public float damage = 200;
	public bool timesOut;
	public float timeOut = 6;
	private float timeStart;
	public float collisionDecrease = .5F;
	// Use this for initialization
	void Start () {
		timeStart = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		//Timeout system
		if(timesOut == true) {
			if(Time.time >= timeStart + timeOut) {
				Destroy(gameObject);
			}
		}
	}
	
	void OnCollisionEnter(Collision collide) {
		float finalDamage = damage * rigidbody.mass;
		collide.transform.SendMessageUpwards("Damage",finalDamage,SendMessageOptions.DontRequireReceiver);
		// Each hit shortens the remaining lifetime by collisionDecrease.
		timeOut-=collisionDecrease;
	}
}
