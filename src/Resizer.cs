/*
 * Grows the object under the view ray while the left mouse button is held and shrinks it while the
 * right is held. Each frame a change applies, it draws a beam and spawns a hit effect. The new
 * scale is also passed to Consume and MassSizeFromResources components when present. The first
 * frame of each press reports an editor use and grants experience.
 */
using System;
using UnityEngine;

[Serializable]
public class Resizer : MonoBehaviour
{
	private float modRate = 0.25f;

	[HideInInspector]
	public float initModRate = 0.25f;

	public float levelMod = 0.25f;

	public float minScale = 0.2f;

	public float maxScale = 2.75f;

	public float distance = 1000f;

	private LineRenderer lineRenderer;

	public Vector3 offset;

	public GameObject modHit;

	public int experience = 5;

	public virtual void Start()
	{
		lineRenderer = (LineRenderer)gameObject.GetComponent(typeof(LineRenderer));
		lineRenderer.enabled = false;
	}

	public virtual void Update()
	{
		// With no stored GL value, modRate is 0.25 + 0.25 = 0.5 per second.
		modRate = initModRate + levelMod * PlayerPrefs.GetInt("GL", 1);
		if (!(Time.timeScale <= 0f))
		{
			RaycastHit raycastHit = default(RaycastHit);
			lineRenderer.SetPosition(0, transform.position + offset);
			if (Input.GetMouseButton(0) && Physics.Raycast(transform.position, transform.forward, out raycastHit, distance))
			{
				Vector3 localScale = raycastHit.transform.localScale;
				// Example: at a rate of 0.5 and a 0.02 s frame, the scale grows by 1%.
				Vector3 newScale = localScale * (1f + modRate * Time.deltaTime);
				// Limits apply to the scale vector's length, not to one component. Uniform scale 1
				// has length about 1.73, so a maxScale of 2.75 stops growth near uniform 1.59.
				if (!(newScale.magnitude >= maxScale))
				{
					if (raycastHit.transform.GetComponent(typeof(Consume)))
					{
						((Consume)raycastHit.transform.GetComponent(typeof(Consume))).newScale = newScale;
					}
					if (raycastHit.transform.GetComponent(typeof(MassSizeFromResources)))
					{
						((MassSizeFromResources)raycastHit.transform.GetComponent(typeof(MassSizeFromResources))).initScale = newScale;
						// Past that component's own maxScale, the scale is reset to a uniform 0.99
						// of its x value.
						if (!(newScale.magnitude <= ((MassSizeFromResources)raycastHit.transform.GetComponent(typeof(MassSizeFromResources))).maxScale))
						{
							float uniform = 0.99f * newScale.x;
							newScale = new Vector3(uniform, uniform, uniform);
						}
					}
					raycastHit.transform.localScale = newScale;
					lineRenderer.enabled = true;
					lineRenderer.SetPosition(1, raycastHit.point);
					UnityEngine.Object.Instantiate(modHit, raycastHit.point, Quaternion.LookRotation(raycastHit.normal));
				}
			}
			else if (Input.GetMouseButton(1) && Physics.Raycast(transform.position, transform.forward, out raycastHit, distance))
			{
				Vector3 localScale = raycastHit.transform.localScale;
				Vector3 newScale = localScale * (1f - modRate * Time.deltaTime);
				// With minScale 0.2, shrinking stops near uniform 0.115.
				if (!(newScale.magnitude <= minScale))
				{
					if (raycastHit.transform.GetComponent(typeof(Consume)))
					{
						((Consume)raycastHit.transform.GetComponent(typeof(Consume))).newScale = newScale;
					}
					if (raycastHit.transform.GetComponent(typeof(MassSizeFromResources)))
					{
						((MassSizeFromResources)raycastHit.transform.GetComponent(typeof(MassSizeFromResources))).initScale = newScale;
					}
					raycastHit.transform.localScale = newScale;
					lineRenderer.enabled = true;
					lineRenderer.SetPosition(1, raycastHit.point);
					UnityEngine.Object.Instantiate(modHit, raycastHit.point, Quaternion.LookRotation(raycastHit.normal));
				}
			}
			else
			{
				lineRenderer.enabled = false;
			}
			// Mouse-down checks run apart from the resize, so a press counts even when a limit
			// blocks the change.
			if (Input.GetMouseButtonDown(0) && Physics.Raycast(transform.position, transform.forward, out raycastHit, distance))
			{
				GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "editor", SendMessageOptions.DontRequireReceiver);
				Camera.main.BroadcastMessage("Experience", experience);
			}
			if (Input.GetMouseButtonDown(1) && Physics.Raycast(transform.position, transform.forward, out raycastHit, distance))
			{
				GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "editor", SendMessageOptions.DontRequireReceiver);
				Camera.main.BroadcastMessage("Experience", experience);
			}
		}
	}

	public virtual void Main()
	{
	}
}
