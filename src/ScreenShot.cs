/*
 * Holds a camera reference and two flags, with no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenShot : MonoBehaviour
{
	public Camera cam;
	public bool setup;
	public bool hq;

	public void Main() {
	}
}
