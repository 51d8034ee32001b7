/*
 * Merges the nebulae passed to MakeStar into one star at their mean position, at most once per
 * starWait seconds. The star takes their summed hydrogen, and the originals are destroyed.
 */
using System;
using UnityEngine;

[Serializable]
public class StarMaker : MonoBehaviour
{
	private float lastStar = 3f;

	public float starWait = 2.5f;

	public GameObject star;

	public virtual void MakeStar(GameObject[] near)
	{
		float totalHydrogen = 0;
		Vector3 center = default(Vector3);
		// lastStar starts at 3, so with the default wait the first star can form at 5.5 s of game
		// time.
		if (!(Time.time < (lastStar + starWait)))
		{
			for (int i = 0; i < near.Length; i++)
			{
				totalHydrogen += ((Res)near[i].GetComponent(typeof(Res))).hydrogen;
				UnityEngine.Object.Destroy(near[i]);
				// Destroy is deferred to the end of the frame, so the position is still readable.
				// Adding each position divided by the count yields the mean.
				center = center + near[i].transform.position / near.Length;
			}
			GameObject newStar = (GameObject)UnityEngine.Object.Instantiate(star, center, transform.rotation);
			((Res)newStar.GetComponent(typeof(Res))).hydrogen = totalHydrogen;
			((Res)newStar.GetComponent(typeof(Res))).maxHydrogen = totalHydrogen * 1.75f;
			newStar.rigidbody.mass = totalHydrogen * 2.65f;
			float growth = totalHydrogen / 1500f;
			newStar.transform.localScale = new Vector3(0.15f + growth, 0.15f + growth, 0.15f + growth);
			Camera.main.BroadcastMessage("Notify", "A New Star Was Born!");
			lastStar = Time.time;
		}
	}

	public virtual void Main()
	{
	}
}
