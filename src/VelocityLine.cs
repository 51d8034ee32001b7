/*
 * Draws a two-point line from this object to where its parent's rigidbody velocity would carry it
 * in one second, whenever showVelocity is set.
 */
using UnityEngine;

[System.Serializable]
public class VelocityLine : MonoBehaviour {
	
	public bool showVelocity;
	private LineRenderer lr;
	
	public VelocityLine() {}

	public void Start () {
		lr = (this.transform.GetComponent(typeof(LineRenderer)) as LineRenderer);
	}
	
	public void Update () {
		if (showVelocity)
			ShowVelocity();
	}
	
	public void ShowVelocity() {
		// Needs a parent with a rigidbody and a LineRenderer with at least two positions, or these
		// calls fail.
		var thisVelocity = this.transform.parent.rigidbody.velocity;
		lr.SetPosition(0, transform.position);
		lr.SetPosition(1, (this.transform.position + thisVelocity));
	}
}
