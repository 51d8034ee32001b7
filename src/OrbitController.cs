using System;
using UnityEngine;

[Serializable]
public class OrbitController : MonoBehaviour
{
	/// <summary>
	/// These methods are empty, so this component has no effect.
	/// </summary>
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
