using UnityEngine;

[System.Serializable]
public class RotateAroundAxis : MonoBehaviour {
	
	public Vector3 axis;
	public float rotationSpeed = 1.0f;
	public bool local;
	public bool independantScale;
	
	public RotateAroundAxis() {}

	/// <summary>
	/// This runs in LateUpdate so that inverse scaling follows any parent scale changes made in
	/// Update.
	/// </summary>
	public void LateUpdate () {
		//Check if rotation should be local or not
		if (!local)
			this.transform.RotateAround(axis, rotationSpeed * Time.deltaTime);
		if (local)
			this.transform.RotateAroundLocal(axis, rotationSpeed * Time.deltaTime);
		//Check if object should have independantScale
		if (independantScale)
			this.transform.localScale = (new Vector3(1,1,1) * (1 / this.transform.parent.localScale.x));
	}
}
