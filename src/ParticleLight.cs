/*
 * Each frame, sets the object's light intensity to (particle count - minCutoff) * particleLight;
 * for example, 100 particles at 0.02 give 2.
 */
using UnityEngine;

[System.Serializable]
public class ParticleLight : MonoBehaviour {
	
	public float particleLight;
	public int minCutoff = 0;
	
	public ParticleLight() {
		this.particleLight = 0.02f;
	}

	public void Update () {
	
		if ((particleSystem.particleCount > minCutoff))
			gameObject.light.intensity = ((particleSystem.particleCount - minCutoff) * particleLight);
	
	}
}
