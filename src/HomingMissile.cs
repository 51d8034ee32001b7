/*
 * Flies a timed projectile that slerps toward target and thrusts while below maxSpeed. It explodes
 * once delay seconds pass, on any collision if explOnCol is set, or when Damage, which Railslug
 * reaches through SendMessageUpwards, brings health to zero. Explode spawns the explosion prefab
 * and destroys the missile.
 */
using UnityEngine;

public class HomingMissile : MonoBehaviour {
	public float delay = 5;
	private float deathTime = Mathf.Infinity;
	public GameObject explosion;
	
	public bool explOnCol;
	
	public float health = 15;
	
	public GameObject target = null;
	public float thrustForce = 20;
	public float maxSpeed = 30;
	public float rotateSpeed = 2;
	
	
	void Start () {
		deathTime = Time.time + delay;
	}
	void Update () {
		if(Time.time >= deathTime    )
		{
			Explode();
		}
		if(target != null) { 
			transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(target.transform.position - transform.position),rotateSpeed * Time.deltaTime);
		}
		if(rigidbody.velocity.magnitude < maxSpeed) {
			// Multiplying by mass makes acceleration independent of mass, while x scale and frame
			// time scale it further.
			Vector3 force = transform.forward * thrustForce * rigidbody.mass 	* transform.localScale.x * Time.deltaTime;
			transform.rigidbody.AddForce(force);
		}
	}
	
	void OnCollisionEnter(Collision collide) {
		if(explOnCol == true) {
			Explode();
		}
	}
	
	void Damage(float damage) {
		health-=damage;
		if(health <= 0) {
			Explode();
		}
	}
	
	void Explode() {
		Instantiate(explosion,transform.position,transform.rotation);
		Destroy(gameObject);
	}
}
