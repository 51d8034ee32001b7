/*
 * Holds a reference to an empire's transform and has no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class EmpireInfo : MonoBehaviour
{
	public Transform empire;

	public virtual void Main()
	{
	}
}
