/*
 * Sets its text material's alpha to maxAlpha at Start, then fades it toward zero once fadeStart
 * seconds have passed.
 */
using UnityEngine;

[System.Serializable]

public class NotificationText : MonoBehaviour {
	private float start = -100;
	public float maxAlpha = 0.8f;
	public float timeOut = 0.4f;
	public float fadeStart = 3;

	public virtual void Start () {
		Color tinted = guiText.material.color;
		tinted.a = maxAlpha;
		guiText.material.color = tinted;
		start = Time.time;
	}

	public virtual void Update () {
		if (Time.time >= start + fadeStart) {
			// The lerp factor is clamped, so with fadeStart 3 and timeOut 0.4 the alpha is 0 from
			// 3.4 seconds after Start.
			float fadedAlpha = Mathf.Lerp(guiText.material.color.a, 0, (Time.time - (start+fadeStart)) / timeOut);
			Color faded = guiText.material.color;
			faded.a = fadedAlpha;
			guiText.material.color = faded;
		}
	}
}
