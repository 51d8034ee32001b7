/*
 * While GodPower is held, drags the rigidbody under the view ray toward this object; on the press
 * itself it also reports a use and grants experience.
 */
using System;
using UnityEngine;

[Serializable]
public class Pull : MonoBehaviour
{
	private float force = 12.5f;

	[HideInInspector]
	public float initForce = 12.5f;

	public float levelMod = 2.5f;

	public float distance = 50f;

	public int experience = 5;

	public virtual void Update()
	{
		// With no stored GL value, GL reads as 1, so force is 12.5 + 2.5 = 15.
		force = initForce + levelMod * PlayerPrefs.GetInt("GL", 1);
		RaycastHit raycastHit = default(RaycastHit);
		if (Time.timeScale != 0f)
		{
			if (Input.GetButton("GodPower") && Physics.Raycast(transform.position, transform.forward, out raycastHit, distance) && raycastHit.rigidbody)
			{
				Vector3 direction = Vector3.Normalize(transform.position - raycastHit.point);
				// Multiplying by mass gives every body the same acceleration whatever its mass.
				float strength = force * raycastHit.rigidbody.mass;
				if (Application.loadedLevelName != "Multiplayer")
				{
					raycastHit.rigidbody.AddForceAtPosition(strength * direction, raycastHit.point);
				}
				else
				{
					// In the Multiplayer level the force is sent as a SendForce message instead of
					// being applied here, aimed back along the view direction.
					raycastHit.transform.SendMessage("SendForce", strength * -transform.forward);
				}
			}
			if (Input.GetButtonDown("GodPower") && Physics.Raycast(transform.position, transform.forward, out raycastHit, distance))
			{
				if (GameObject.FindWithTag("KongStats") != null)
				{
					GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "physics", SendMessageOptions.DontRequireReceiver);
				}
				Camera.main.BroadcastMessage("Experience", experience);
			}
		}
	}

	public virtual void Main()
	{
	}
}
