/*
 * When the object starts, gives its rigidbody a one-time forward velocity change of velocity
 * units, regardless of mass.
 */
using System;
using UnityEngine;

[Serializable]
public class InitialVelocity : MonoBehaviour
{
	public float velocity = 65f;

	public virtual void Start()
	{
		transform.rigidbody.AddForce(velocity * transform.forward, ForceMode.VelocityChange);
	}

	public virtual void Main()
	{
	}
}
