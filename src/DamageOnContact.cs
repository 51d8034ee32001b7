/*
 * While touching another collider, sends Damage scaled by frame time, giving damage per second, to
 * that object's hierarchy, and can then destroy itself.
 */
using System;
using UnityEngine;

[Serializable]
public class DamageOnContact : MonoBehaviour
{
	public float damage = 1f;

	public bool removeOnContact;

	public virtual void OnCollisionStay(Collision collide)
	{
		collide.gameObject.BroadcastMessage("Damage", damage * Time.deltaTime, SendMessageOptions.DontRequireReceiver);
		if (removeOnContact)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
