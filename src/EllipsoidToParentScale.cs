/*
 * Holds a starting scale that the constructor sets to zero, and leaves both its start and
 * per-frame hooks empty.
 */
using UnityEngine;

[System.Serializable]
public class EllipsoidToParentScale : MonoBehaviour {

	private Vector3 initScale;
	
	public EllipsoidToParentScale() {
		this.initScale = default(Vector3);
	}

	public void Start () {
	
	}
	
	public void Update () {
	
	}
}
