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
	/// only changes while the starting scale is below maxScale. Without starting metal there is no
	/// ratio, so scale and mass stay as they started.
	/// </summary>
	public void Update () {
	
		if (initRes > 0) sizeMod = ((GetComponent(typeof(Res)) as Res).metal) / initRes;
		else sizeMod = 1;
		if (!(sizeMod >= 0.01f)) sizeMod = 0.01f;
		
		if (!(initScale.magnitude >= maxScale))
			transform.localScale = (initScale * sizeMod);
		
		rigidbody.mass = (initMass * sizeMod);
		
	}
	
	public void SetInits() {
	
		initRes = ((GetComponent(typeof(Res)) as Res)).metal;
		initMass = rigidbody.mass;
		initScale = transform.localScale;
	
	}
}
