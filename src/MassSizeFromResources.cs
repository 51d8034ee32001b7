using UnityEngine;

[System.Serializable]
public class MassSizeFromResources : MonoBehaviour {
	
	private float initRes;
	private float initMass;
	public Vector3 initScale;
	public float sizeMod = 0;
	private float lastMass = -1;
	public float maxScale;
	
	public MassSizeFromResources() {
		maxScale = 15.0f;
	}

	public void Start () {
	
		SetInits();
	
	}
	
	/// <summary>
	/// Scale and mass follow the ratio of current metal to starting metal, floored at 1%; scale
	/// only changes while the starting scale is below maxScale.
	/// </summary>
	public void Update () {
	
		sizeMod = ((GetComponent(typeof(Res)) as Res).metal) / initRes;
		if (!(sizeMod >= 0.01f)) sizeMod = 0.01f;
		
		if (!(initScale.magnitude >= maxScale))
			transform.localScale = (initScale * sizeMod);
		
		rigidbody.mass = (initMass * sizeMod);
		
	}
	
	public void SetInits() {
	
		// If the starting metal is 0, the ratio above divides by zero.
		initRes = ((GetComponent(typeof(Res)) as Res)).metal;
		initMass = rigidbody.mass;
		initScale = transform.localScale;
	
	}
}
