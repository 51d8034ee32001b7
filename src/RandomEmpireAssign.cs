using UnityEngine;

/// <summary>
/// Collects every "Empire" and "Planet" object on Awake.
/// </summary>
[System.Serializable]
public class RandomEmpireAssign : MonoBehaviour
{
	//This is kind of wonky because empires are done all funny:
    public GameObject[] empires;
    public GameObject[] planets;

	public virtual void Awake()
	{
		empires = GameObject.FindGameObjectsWithTag("Empire");
		planets = GameObject.FindGameObjectsWithTag("Planet");
	}
	
	public virtual void Assign()
	{
		
	}
}
