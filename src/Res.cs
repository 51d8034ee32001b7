using UnityEngine;

/// <summary>
/// Holds metal, fuel and hydrogen stock, with each clamped to its maximum.
/// </summary>
[System.Serializable]
public class Res : MonoBehaviour
{
	//Variables:
	public float metal = 0.0f;
	public float maxMetal = 100.0f;
	public float fuel = 0.0f;
	public float maxFuel = 100.0f;
	//Hydrogen is weird; needs 100% capacity to transmute into fuel:
	public float hydrogen = 0.0f;
	public float maxHydrogen = 100.0f;

	public virtual void Start () 
	{
		
	}
	
	public virtual void Update () 
	{
		if (metal > maxMetal)
		{
			metal = maxMetal;
		}
		if (fuel > maxFuel)
		{
			fuel = maxFuel;
		}
		// Hydrogen above its maximum is broadcast as NewNebula with the excess amount, e.g. 130 of
		// 100 sends 30, before it is clamped.
		if (hydrogen > maxHydrogen)
		{
            //This overflow bug is a real pain in the butt:
            transform.BroadcastMessage("NewNebula", hydrogen - maxHydrogen, SendMessageOptions.DontRequireReceiver);
			hydrogen = maxHydrogen;
		}
	}
	
	public virtual void SetMetal(Vector2 v)
	{
		metal = v.x;
		maxMetal = v.y;
	}

    public virtual void SetHydrogen(Vector2 v)
    {
        hydrogen = v.x;
        maxHydrogen = v.y;
    }
}
