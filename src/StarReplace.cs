/*
 * On start, switches the target renderer to starMaterial when the GPU's shader level is below 30.
 */
using UnityEngine;

[System.Serializable]
public class StarReplace : MonoBehaviour {
	
	public Material starMaterial;
	public Renderer r;

	public StarReplace() {}

	public void Start () {
		if (SystemInfo.graphicsShaderLevel < 30)
			r.material = starMaterial;
	}
}
