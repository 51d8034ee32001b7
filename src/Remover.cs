/*
 * Deletes whatever the view ray hits when GodPower is pressed, drawing a one-frame beam and
 * spawning a hit effect at the point of impact.
 */
using System;
using UnityEngine;

[Serializable]
public class Remover : MonoBehaviour
{
	public float distance = 900f;

	private LineRenderer lineRenderer;

	public Vector3 offset;

	private GameObject hitObj;

	private Vector3 hitOffset;

	public GameObject laserHit;

	public int experience = 5;

	public virtual void Start()
	{
		// Start expects a LineRenderer on the same object; the beam stays hidden until a hit.
		lineRenderer = (LineRenderer)gameObject.GetComponent(typeof(LineRenderer));
		lineRenderer.enabled = false;
	}

	public virtual void Update()
	{
		if (!(Time.timeScale <= 0f))
		{
			RaycastHit raycastHit = default(RaycastHit);
			lineRenderer.SetPosition(0, transform.position + offset);
			if (Input.GetButtonDown("GodPower") && Physics.Raycast(transform.position, transform.forward, out raycastHit, distance))
			{
				lineRenderer.enabled = true;
				lineRenderer.SetPosition(1, raycastHit.point);
				UnityEngine.Object.Instantiate(laserHit, raycastHit.point, Quaternion.LookRotation(raycastHit.normal));
				if (raycastHit.transform.GetComponent(typeof(Health)))
				{
					// Health's hb object is destroyed on its own, before the hit object itself.
					UnityEngine.Object.Destroy(((Health)raycastHit.transform.GetComponent(typeof(Health))).hb);
				}
				UnityEngine.Object.Destroy(raycastHit.transform.gameObject);
				GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "physics", SendMessageOptions.DontRequireReceiver);
				Camera.main.BroadcastMessage("Experience", experience);
			}
			else
			{
				// Any frame without a fresh hit press hides the beam, so it shows for a single
				// frame.
				lineRenderer.enabled = false;
			}
		}
	}

	public virtual void Main()
	{
	}
}
