/*
 * Moves whatever enters the trigger to the paired portal's parent, keeping its offset from this
 * portal's parent and adding one unit along the paired portal's forward axis. The object's
 * rotation relative to this parent is reapplied on top of the paired parent's rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class Wormhole : MonoBehaviour
{
	public GameObject pairedPortal;

	public virtual void OnTriggerEnter(Collider col)
	{
		Vector3 offset = col.transform.position - transform.parent.position;
		MonoBehaviour.print("offset " + offset);
		Vector3 eulerAngles = col.transform.rotation.eulerAngles - transform.parent.rotation.eulerAngles;
		col.transform.position = pairedPortal.transform.parent.position + offset + pairedPortal.transform.forward;
		Quaternion rotation = col.transform.rotation;
		// SetEulerRotation expects radians, hence the Deg2Rad conversion.
		rotation.SetEulerRotation( (eulerAngles + pairedPortal.transform.parent.rotation.eulerAngles) * Mathf.Deg2Rad);
		col.transform.rotation = rotation;
	}

	public virtual void Main()
	{
	}
}
