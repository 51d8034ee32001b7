/*
 * While GodPower is held, shoves the rigidbody under the view ray along this object's forward
 * axis; the press also reports a use and grants experience.
 */
using System;
using UnityEngine;

[Serializable]
public class Push : MonoBehaviour
{
	private float force = 12.5f;

	[HideInInspector]
	public float initForce = 12.5f;

	public float levelMod = 2.5f;

	public float distance = 50f;

	public int experience = 5;

	public virtual void Update()
	{
		force = initForce + levelMod * PlayerPrefs.GetInt("GL", 1);
		RaycastHit raycastHit = default(RaycastHit);
		if (Time.timeScale != 0f)
		{
			if (Input.GetButton("GodPower") && Physics.Raycast(transform.position, transform.forward, out raycastHit, distance) && raycastHit.rigidbody)
			{
				// Force scales with mass, so bodies get equal acceleration; with no stored GL
				// value it is 15 per unit of mass.
				Vector3 push = force * raycastHit.rigidbody.mass * transform.forward;
				if (Application.loadedLevelName != "Multiplayer")
				{
					raycastHit.rigidbody.AddForceAtPosition(push, raycastHit.point);
				}
				else
				{
					// In the Multiplayer level the vector goes out as a SendForce message rather
					// than being applied here.
					raycastHit.transform.SendMessage("SendForce", push);
				}
			}
			if (Input.GetButtonDown("GodPower") && Physics.Raycast(transform.position, transform.forward, out raycastHit, distance))
			{
				GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "physics", SendMessageOptions.DontRequireReceiver);
				Camera.main.BroadcastMessage("Experience", experience);
			}
		}
	}

	public virtual void Main()
	{
	}
}
