/*
 * Flies this object from the keyboard axes, with a toggled boost that multiplies speed and widens
 * the main camera's field of view over about 0.15 seconds, then narrows it again when the boost is
 * turned off. Update reads the boost button, eases the FOV, and then moves along the object's
 * forward and right axes and world up. When the time scale is below 1, each step uses real elapsed
 * time measured from lastTime, which is stamped at the end of every Update, so slowed game time
 * does not slow the flight.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraFly : MonoBehaviour
{
	public float moveSpeed = 2f;

	public float boost = 2f;

	public bool boosting;

	public float boostFOV = 1.1f;

	private float boostStart;

	private float boostStop;

	/// <summary>
	/// Read from the main camera in Start. The boosted target is this times boostFOV, so 60 with
	/// 1.1 gives 66.
	/// </summary>
	private float initFOV = 60f;

	private float lastTime;

	public virtual void Start()
	{
		initFOV = Camera.main.fov;
	}

	public virtual void Update()
	{
		if (Input.GetButtonDown("Boost") && boosting == false)
		{
			boosting = true;
			boostStart = Time.time;
		}
		else if (Input.GetButtonDown("Boost") && boosting == true)
		{
			boosting = false;
			boostStop = Time.time;
		}
		if (boosting == true)
		{
			// While the toggle is under 0.15 s old (scaled by timeScale), the lerp factor is
			// elapsed/0.15 times timeScale. For example, 0.075 s in at timeScale 1 gives 0.5.
			if (!(Time.time > (boostStart + (0.15f * Time.timeScale))))
			{
				Camera.main.fov = Mathf.Lerp(Camera.main.fov, (initFOV * boostFOV), ((Time.time - boostStart) / 0.15f) * Time.timeScale);
			}
			// Time.deltaTime shrinks with the time scale, so slowed play uses real seconds since
			// the previous frame instead.
			if (!(Time.timeScale >= 1f))
			{
				float realDelta = Time.realtimeSinceStartup - lastTime;
				transform.position = transform.position + (transform.forward * Input.GetAxis("Vertical") * moveSpeed * boost * realDelta);
				transform.position = transform.position + (transform.right * Input.GetAxis("Horizontal") * moveSpeed * boost * realDelta);
			}
			else
			{
				transform.position = transform.position + (transform.forward * Input.GetAxis("Vertical") * moveSpeed * boost * Time.deltaTime);
				transform.position = transform.position + (transform.right * Input.GetAxis("Horizontal") * moveSpeed * boost * Time.deltaTime);
			}
			if (Input.GetButton("Jump"))
				if (!(Time.timeScale >= 0))
				{
					transform.position = transform.position + (Vector3.up * moveSpeed * boost * Input.GetAxis("Jump") * Time.time);
				}
				else
					if (!(Time.timeScale >= 1f) && Time.timeScale != 0)
				{
					float realDelta = Time.realtimeSinceStartup - lastTime;
					transform.position = transform.position + (Vector3.up * moveSpeed * boost * Input.GetAxis("Jump") * realDelta);
				}
				else
					transform.position = transform.position + (Vector3.up * moveSpeed * boost * Input.GetAxis("Jump") * Time.deltaTime);
		}
		else
		{
			// Planar movement sits in the else, so it runs only after the 0.15 s FOV return has
			// finished.
			if (!(Time.time > (boostStop + (0.15f * Time.timeScale))))
				Camera.main.fov = Mathf.Lerp(Camera.main.fov, initFOV, ((Time.time - boostStop) / 0.15f) * Time.timeScale);
			else
				if (!(Time.timeScale >= 1f))
			{
				float realDelta = Time.realtimeSinceStartup - lastTime;
				transform.position = transform.position + (transform.forward * Input.GetAxis("Vertical") * moveSpeed * realDelta);
					transform.position = transform.position + (transform.right * Input.GetAxis("Horizontal") * moveSpeed * realDelta);
			}
			else
			{
				transform.position = transform.position + (transform.forward * Input.GetAxis("Vertical") * moveSpeed * Time.deltaTime);
					transform.position = transform.position + (transform.right * Input.GetAxis("Horizontal") * moveSpeed * Time.deltaTime);
			}
			if (Input.GetButton("Jump"))
				if (!(Time.timeScale >= 0))
				{
				transform.position = transform.position + (Vector3.up * moveSpeed * Input.GetAxis("Jump") * Time.time);
				}
				else
					if (!(Time.timeScale >= 1f) && Time.timeScale != 0)
				{
					float realDelta = Time.realtimeSinceStartup - lastTime;
				transform.position = transform.position + (Vector3.up * moveSpeed * Input.GetAxis("Jump") * realDelta);
				}
				else
				transform.position = transform.position + (Vector3.up * moveSpeed * Input.GetAxis("Jump") * Time.deltaTime);
		}
		// This must stay last, because every realDelta above measures from this stamp.
		lastTime = Time.realtimeSinceStartup;
	}

	public virtual void Main()
	{
	}
}
