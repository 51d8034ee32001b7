/*
 * Tracks hit points for an object, applies weapon and collision damage, regenerates after a pause,
 * and at zero spawns a ragdoll or chunk effect and removes the object. Start fills health and
 * attaches a health-bar text object. Update then regenerates, clamps health, sends Death and
 * places the bar in viewport space each frame. Damage and HealthRegen report changes through a
 * SyncHealth message carrying (current, max), the layout SetHealth reads back. In the level named
 * Multiplayer, regen runs only where isMine is set, and removal goes through the main camera's
 * DestroyObject message instead of Destroy.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Health : MonoBehaviour
{
    //Variables:
    //Health vars:
    public float maxHealth = 100.0f;
    public float curHealth = 100.0f; 
    /// <summary>
    /// Rounded copy of curHealth, used only for the bar text.
    /// </summary>
    float healthSmall = 100.0f;
    public float dmgResist = 1.0f;
    public bool healthRegen = false;
    public float regenRate = 1.0f;
    public float regenWait = 0.5f;
    /// <summary>
    /// Time of the last Damage call; starting at -100 lets regen begin at once.
    /// </summary>
    float lastHit = -100.0f;

    //Health bars:
    public GameObject healthGUI;
    public Vector3 healthOffset;
    public float hbDistance = 15.0f;
    public Color hbColor = Color.green;

    public GameObject hb;
    public float clampBorderSize = 0.05f;

    //Ragdolls/chunks:
	public GameObject ragdoll;
	GameObject rdoll;
	public AudioClip damageSound;

    //Collision damage:
    public float collisionCutoff = 350.0f;
    public float collisionDamage = 0.15f;

    //Multiplayer sycning nonsense:
    float lastCurHealth = 800.0f;
    float lastMaxHealth = 800.0f;

    /// <summary>
    /// Set by Setup to mark the owning copy in multiplayer; it gates regen and the GetHealth
    /// request in Start.
    /// </summary>
    public bool isMine = false;

    public virtual void Setup()
    {
        isMine = true;
    }

	public virtual void Start () 
    {
        // Any inspector value of curHealth is discarded, so every object starts at full health.
        curHealth = maxHealth;
        if(healthGUI)
        {
            hb = (GameObject)Instantiate(healthGUI, transform.position, transform.rotation);
            hb.transform.parent = transform;
        }

        if((!isMine)&&(Application.loadedLevelName == "Multiplayer"))
        {
            // A copy not owned here in the Multiplayer level sends GetHealth to the components on
            // this object; no receiver is required.
            transform.SendMessage("GetHealth", SendMessageOptions.DontRequireReceiver);
        }
	}
	
	public virtual void Update () 
    {
        //Regen hp:
        // Regeneration waits regenWait seconds after the last Damage call, e.g. a hit at 10.0 with
        // regenWait 0.5 allows regen from 10.5.
        if ((healthRegen)&&(curHealth < maxHealth)&&(Time.time >= (lastHit + regenWait)))
        {
            if(isMine || (Application.loadedLevelName != "Multiplayer"))
            {
                HealthRegen();
            }
        }

        //Max out health:
        if (curHealth > maxHealth)
        {
            curHealth = maxHealth;
        }

        //Dead?
        if (curHealth <= 0)
        {
            // Sent on every frame in which health is at or below zero, until the object is
            // removed.
            gameObject.SendMessage("Death", SendMessageOptions.DontRequireReceiver);
        }

        //Health bars:
        if(healthGUI)
        {
            Vector3 temp = Camera.main.transform.InverseTransformPoint(transform.position);
            // Raising camera-local z to at least 1 keeps an object behind the camera projecting in
            // front of it.
            temp.z = Mathf.Max(temp.z, 1);
            hb.transform.position = Camera.main.WorldToViewportPoint(Camera.main.transform.TransformPoint(temp + healthOffset));
            // Keeps the bar on screen: with clampBorderSize 0.05, x and y stay within 0.05 to 0.95
            // of the viewport.
            hb.transform.position = new Vector3(Mathf.Clamp(hb.transform.position.x, clampBorderSize, 1.0f - clampBorderSize), Mathf.Clamp(hb.transform.position.y, clampBorderSize, 1.0f - clampBorderSize), hb.transform.position.z);

            healthSmall = Mathf.RoundToInt(curHealth);

            // For example, curHealth 87.6 and maxHealth 100 display as 88/100.
            hb.guiText.text = (healthSmall.ToString() + "/") + Mathf.RoundToInt(maxHealth).ToString();
            hb.guiText.material.color = hbColor;

            // The bar is shown within hbDistance of the main camera and hidden beyond it.
            if (Vector3.Distance(Camera.main.transform.position, transform.position) <= hbDistance)
            {
                hb.active = true;
            }

            if (Vector3.Distance(Camera.main.transform.position, transform.position) > hbDistance)
            {
                hb.active = false;
            }
        }

        //Make sure inf hp ships don't break multiplayer:
        if((maxHealth == Mathf.Infinity)||(maxHealth == Mathf.NegativeInfinity))
        {
            // Restores last frame's values; if those were also infinite, falls back to 200/200 so
            // health stays finite.
            if(lastMaxHealth != Mathf.Infinity)
            {
                curHealth = lastCurHealth;
                maxHealth = lastMaxHealth;
            }
            else
            {
                curHealth = 200;
                maxHealth = 200;
            }
        }

        lastCurHealth = curHealth;
        lastMaxHealth = maxHealth;
	}

    //Take damage from weapons/collisions, etc:
    public virtual void Damage(float damage)
    {
        lastHit = Time.time;

        // For example, damage 20 with dmgResist 0.5 removes 10 points; values above 1 amplify
        // damage.
        curHealth = curHealth - (damage * dmgResist);

        if(damageSound)
        {
            // Volume grows with the square root of damage: 25 damage plays at 1.0, 100 at 2.0.
            audio.PlayOneShot(damageSound, Mathf.Sqrt(damage) / 5);
        }

        transform.SendMessage("SyncHealth", new Vector2(curHealth, maxHealth), SendMessageOptions.DontRequireReceiver);
    }

    //Death, lol:
    public virtual void Death()
    {
        //Spawn ragdoll:
        if (ragdoll)
        {
            rdoll = (GameObject)Instantiate(ragdoll, transform.position, transform.rotation);
            // These fields are set right after Instantiate, before the new object's Start runs
            // Chunks, so the chunks use them.
            if(rdoll.GetComponent("PlanetChunks"))
            {
                //Planet chunks need metal, emit radius, average size, total mass, and name, so:
                PlanetChunks rdollChunks = (PlanetChunks)rdoll.GetComponent("PlanetChunks");
                //Metal:
                if(transform.GetComponent("Res"))
                {
                    rdollChunks.metal = ((Res)transform.GetComponent("Res")).metal;
                }
                //Emit radius and stuff:
                if(UnityRuntimeServices.GetProperty(transform.collider, "radius") != null)
                {
                    // Radius is looked up by property name, so only a collider exposing radius
                    // changes the spread; otherwise the prefab default stays.
                    rdollChunks.emitRadius = (float)UnityRuntimeServices.GetProperty(transform.collider, "radius");
                }
                // Chunk size scales with this object's x scale.
                rdollChunks.avgSize = rdollChunks.avgSize * transform.localScale.x;
                rdollChunks.totalMass = transform.rigidbody.mass;
                rdollChunks.planet = name;
            }
        }

        //Nm of destruction:
        if (transform.CompareTag("Planet"))
        {
            Camera.main.SendMessage("Notify", "Planet " + transform.name + " Is No More.");
        }
        else if(transform.CompareTag("Star"))
        {
           Camera.main.SendMessage("Notify", transform.name + " Is No More."); 
        }
        if(Application.loadedLevelName != "Multiplayer")
        {
            Destroy(gameObject);
        }
        else
        {
            // In multiplayer the camera handles removal so it can be shared with other players.
            Camera.main.SendMessage("DestroyObject", gameObject);
        }
        Destroy(hb);
    }

    public virtual void HealthRegen()
    {
        // Adds regenRate points per second; any overshoot past maxHealth is clamped on the next
        // Update.
        curHealth += regenRate * Time.smoothDeltaTime;

        transform.SendMessage("SyncHealth", new Vector2(curHealth, maxHealth), SendMessageOptions.DontRequireReceiver);
    }

    public virtual void OnCollisionEnter(Collision collide)
    {
        float dmg;

        if (collide.impactForceSum.sqrMagnitude > collisionCutoff)
        {
            // For example, sqrMagnitude 750, cutoff 350 and collisionDamage 0.15 give (750 - 350)
            // * 0.25 * 0.15 = 15.
            dmg = (collide.impactForceSum.sqrMagnitude - collisionCutoff) * 0.25f * collisionDamage;
        }
        else
        {
            return;
        }

        Damage(dmg);
    }

    /// <summary>
    /// x is current health and y is max, the layout sent with SyncHealth.
    /// </summary>
    public virtual void SetHealth(Vector2 v)
    {
        curHealth = v.x;
        maxHealth = v.y;
    }

}
