using UnityEngine;

[System.Serializable]
public class StarLight : MonoBehaviour {
	
	 public GameObject mesh;
	 public Color starColor;
	 private float density;
	 private float lastTemp;
	 public Color[] colors;
	 public float temperature = 5000;
	 public float[] temperatures;
	 public float[] intensities;
	 public float[] ranges;
	 public string[] names;
	 public Renderer corona;
	 
	 public StarLight() {}

	public void Update () {
		
		// Temperature is mass divided by combined x scale, times 5.76; for example, mass 1000 at
		// scale 1 gives 5760. The surrounding update recalculates only when the value changes.
		density = (rigidbody.mass / (mesh.transform.localScale.x * transform.localScale.x));
		temperature = density * 5.76f;
		//Handles temperature
		if(temperature != lastTemp)
			PickTemperature();
		lastTemp = temperature;
		
		//Scrolling the surface texture
		var scrollRate = -1.0f * Time.deltaTime;
		var offset = mesh.renderer.material.GetTextureOffset("_MainTex");
		mesh.renderer.material.SetTextureOffset("_MainTex", new Vector2(offset.x, offset.y + scrollRate));
		
	}
	
	/// <summary>
	/// temperatures must be in ascending order, with colors, intensities, ranges and names of the
	/// same length. The loop uses the first entry above the current temperature and blends it with
	/// the one before; a temperature below the first entry takes the first entry.
	/// </summary>
	public void PickTemperature() {
		
		var foundRange = false;
		for (var i = 1; i < temperatures.Length; i++){
			if ((temperatures[i] > temperature) && !foundRange){
				var tempDif = temperatures[i] - temperatures[i-1]; //cut off higher temp from lower
				// As an example, with 5000 and 6000 around a temperature of 5760, tempMod is 0.76.
				var tempMod = ((temperature - temperatures[i-1]) / tempDif); //Make modifier based on how close the temperature is below the one that is higher
				if (tempMod > 1) tempMod = 1;	                            //If it is, just set to 1
				if (tempMod < 0) tempMod = 0;
				// Texture tiling grows with size, one extra tile per 2.5 units; for example, a
				// combined scale of 5 gives 3.
				var tempScale = Mathf.RoundToInt((mesh.transform.localScale.x * transform.localScale.x) / 2.5f) + 1;
				mesh.renderer.material.SetTextureScale("_MainTex", (Vector2.one * tempScale));
				starColor.r = ((colors[i].r * tempMod) + ((colors[i-1].r) * (1 - tempMod)));
				starColor.g = ((colors[i].g * tempMod) + ((colors[i-1].g) * (1 - tempMod)));
				starColor.b = ((colors[i].b * tempMod) + ((colors[i-1].b) * (1 - tempMod)));
				starColor.a = ((colors[i].a * tempMod) + ((colors[i-1].a) * (1 - tempMod)));
				// The light is brightened by 0.3 per channel compared with the surface colour.
				light.color = new Color (starColor.r + 0.3f, starColor.g + 0.3f, starColor.b + 0.3f, starColor.a);
				mesh.renderer.material.color = starColor;
				corona.renderer.material.SetColor("_TintColor", starColor);
				// Intensity takes the upper entry without blending, unlike colour and range.
				light.intensity = intensities[i];
				light.range = ((ranges[i] * tempMod) + (ranges[i-1] * (1 - tempMod)));
				// The name switches to the upper entry once the blend reaches halfway.
				if (!(tempMod < 0.5f))
					name = names[i];
				else
					name = names[i-1];
				foundRange = true;
			}
		}
		
	}
}
