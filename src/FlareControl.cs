/*
 * Sets a lens flare's brightness each frame from the parent light's intensity, the camera
 * distance, or both, then clamps it to the range minBrightness to maxBrightness. The flare removes
 * itself once it has no parent.
 */
using UnityEngine;

[System.Serializable]
public class FlareControl : MonoBehaviour {

	public float minBrightness;
	public float maxBrightness;
	public float brightMod;
	private LensFlare thisFlare;
	public bool parentLightAffect;
	public float parentMod;
	public bool distanceAffect;
	public float distanceMod;
	
	public FlareControl() {
		maxBrightness = 1.0f;
		brightMod = 1.0f;
		this.parentMod = 0.35f;
		this.distanceMod = 0.05f;
	}

	public void Start () {
		thisFlare = (GetComponent(typeof(LensFlare)) as LensFlare);
	}
	
	public void Update () {
		if (transform.parent == null) {
			// The return stops the code from reading the parent's light on this frame, once it has
			// been destroyed.
			Destroy(gameObject);
			return;
		}
		if (distanceAffect && parentLightAffect){
			var distance = Vector3.Distance(Camera.main.transform.position, transform.position);
			// The square root of distance squared times distanceMod is distance times the square
			// root of distanceMod. With intensity 2, parentMod 0.35, brightMod 1, distance 10 and
			// distanceMod 0.05, this gives 0.7 / 2.236, or about 0.31.
			thisFlare.brightness = ((((parentMod * transform.parent.light.intensity) * brightMod) / Mathf.Sqrt((Mathf.Pow(distance, 2) * distanceMod))));
		} else {
			if (parentLightAffect)
				thisFlare.brightness = ((parentMod * transform.parent.light.intensity) * brightMod);
			else {
				if (distanceAffect){
					var distance = Vector3.Distance(Camera.main.transform.position, transform.position);
					// With brightMod 1, distance 10 and distanceMod 0.05, this gives 1 /
					// sqrt(0.5), about 1.41, which the max clamp below cuts to 1.
					thisFlare.brightness = (brightMod / Mathf.Sqrt((distance * distanceMod)));
				}
			}
		}
		
		// When neither flag is set, the brightness is left as is and only these clamps apply. If
		// minBrightness exceeds maxBrightness, the max clamp runs second and wins.
		if (!(thisFlare.brightness >= minBrightness)) thisFlare.brightness = minBrightness;
		if (!(thisFlare.brightness <= maxBrightness)) thisFlare.brightness = maxBrightness;
	
	}
}
