/*
 * Each frame, shows the parent object's name on the text mesh and turns to face the main camera.
 */
using System;
using UnityEngine;

[Serializable]
public class NameTag : MonoBehaviour
{
	public TextMesh tm;

	public virtual void Update()
	{
		tm.text = transform.parent.name;
		transform.LookAt(Camera.main.transform.position);
	}

	public virtual void Main()
	{
	}
}
