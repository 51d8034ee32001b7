/*
 * Holds the planet's empire and relays each change to other components on this object through
 * SetEmpire. With no empire, it adopts the Empire-tagged object named Unaligned.
 */
using UnityEngine;

[System.Serializable]
public class Planet : MonoBehaviour
{
	public Transform empire;
	Transform lastEmpire;

	public virtual void Update()
	{
		if(empire == null)
		{
			GameObject[] plist = GameObject.FindGameObjectsWithTag("Empire");
			int k;
            k = 0;

			for (k = 0; k < plist.Length; k++)
			{
				if(plist[k].name == "Unaligned")
				{
					transform.SendMessage("SetEmpire", plist[k].transform);
				}
			}
		}

		if(empire != lastEmpire)
		{
			transform.SendMessage("SetEmpire", empire);
		}
		
		lastEmpire = empire;
	}

	public virtual void SetEmpire(Transform t)
	{
		empire = t;
	}
}
