/*
 * Simpler health for chunks and debris: no resistance, regen or bar. Update removes the object
 * once it falls below y = -1000 or health reaches zero. Collisions deal damage only when
 * physDamage is set, using the same formula as Health.
 */
using UnityEngine;

[System.Serializable]
public class MicroHealth : MonoBehaviour
{
	public float maxHealth = 100.0f;
	public float curHealth = 100.0f;
	public GameObject ragdoll;
	GameObject rdoll;
	public bool physDamage = false;
	public float collisionCutoff = 350.0f;
	public float collisionDamage = 0.15f;

	public virtual void Start () 
	{
		curHealth = maxHealth;
	}
	
	public virtual void Update () 
	{
		if(transform.position.y < -1000.0f)
		{
			// Death is called directly here, not sent as a message.
			Death();
		}
		
		if (curHealth > maxHealth)
		{
			curHealth = maxHealth;
		}
		
		if (curHealth <= 0)
		{
			Death();
		}
	}
	
	public virtual void Damage(float damage)
	{
		curHealth = curHealth - damage;

        transform.SendMessage("SyncHealth", new Vector2(curHealth, maxHealth), SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Death()
	{
		if(ragdoll)
		{
			rdoll = (GameObject)Instantiate(ragdoll, transform.position, transform.rotation);
		}
		if(Application.loadedLevelName != "Multiplayer")
		{
			Destroy(gameObject);
		}
		else
		{
			
			Camera.main.SendMessage("DestroyObject", gameObject);
		}
	}
	
	public virtual void OnCollisionEnter(Collision collide)
	{
		if(physDamage)
		{
            float dmg;

			if (collide.impactForceSum.sqrMagnitude > collisionCutoff)
			{
				dmg = (collide.impactForceSum.sqrMagnitude - collisionCutoff) * 0.25f * collisionDamage;
			}
			else
			{
				return;
			}
			
			Damage(dmg);
		}
	}
    public virtual void SetHealth(Vector2 v)
    {
        curHealth = v.x;
        maxHealth = v.y;
    }
}
