/*
 * Lets the player make one object orbit another with the GodPower button. The first ray hit
 * selects an object. A hit on a different object places an instance of the orbit prefab on the
 * second object, parents the prefab to it, and reparents the first object under that pivot. Later
 * hits can detach an orbiting object and destroy its pivot. Each press that hits reports a use and
 * grants experience.
 */
using System;
using UnityEngine;

[Serializable]
public class Portal : MonoBehaviour
{
	[HideInInspector]
	public float distance = 300f;

	private GameObject hitObj1;

	private GameObject hitObj2;

	private float hitDist = float.PositiveInfinity;

	public int experience = 8;

	public GameObject orbit;

	public virtual void Update()
	{
		if (!(Time.timeScale <= 0f))
		{
			RaycastHit raycastHit = default(RaycastHit);
			if (Input.GetButtonDown("GodPower") && Physics.Raycast(transform.position, transform.forward, out raycastHit, distance))
			{
				if (GameObject.FindWithTag("KongStats") != null)
				{
					GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "physics", SendMessageOptions.DontRequireReceiver);
				}
				if (hitObj1 != null && hitObj2 == null)
				{
					// Only an unparented object is attached, which keeps one already orbiting from
					// being reparented a second time, or from orbiting itself.
					if (hitObj1.transform.parent == null && hitObj1 != raycastHit.transform.gameObject)
					{
						hitObj2 = raycastHit.transform.gameObject;
						// The pivot starts at the target's position and rotation, and the first
						// object keeps its world position when it is reparented under it.
						GameObject pivot = (GameObject)UnityEngine.Object.Instantiate(orbit, hitObj2.transform.position, hitObj2.transform.rotation);
						pivot.transform.parent = hitObj2.transform;
						hitObj1.transform.parent = pivot.transform;
						hitObj1 = null;
						hitObj2 = null;
					}
					else if (hitObj1 == hitObj2)
					{
						hitObj1 = null;
						hitObj2 = null;
					}
					else if (raycastHit.transform.parent && raycastHit.transform.parent.parent && raycastHit.transform.parent.GetComponent(typeof(RotateAroundAxis)) && hitObj1.transform.parent.GetComponent(typeof(RotateAroundAxis)))
					{
						// Detaching first keeps hitObj1 alive when its former parent, an orbit
						// pivot, is destroyed.
						Transform parent = hitObj1.transform.parent;
						hitObj1.transform.parent = null;
						UnityEngine.Object.Destroy(parent.gameObject);
						hitObj1 = null;
						hitObj2 = null;
					}
				}
				else if (hitObj1 == null)
				{
					// A first hit only records the selection; the attachment happens on the next
					// press.
					hitObj1 = raycastHit.transform.gameObject;
				}
				else if (hitObj1.transform.parent == hitObj2.transform)
				{
					Transform parent = hitObj1.transform.parent;
					hitObj1.transform.parent = null;
					UnityEngine.Object.Destroy(parent.gameObject);
					hitObj1 = null;
					hitObj2 = null;
				}
				// Experience is granted for every press that hits, whichever branch ran.
				Camera.main.BroadcastMessage("Experience", experience);
			}
			else if (Input.GetButtonDown("GodPower") && hitObj2 != null)
			{
				// Pressing with no hit while a second object is held clears the selection.
				hitObj1 = null;
				hitObj2 = null;
			}
		}
	}

	public virtual void Main()
	{
	}
}
