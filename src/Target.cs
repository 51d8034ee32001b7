/*
 * Centres its GUITexture on screen each frame; a 64-pixel inset on a 1920-wide screen gets x =
 * 928.
 */
using UnityEngine;

[System.Serializable]
public class Target : MonoBehaviour {

	// Update is called once per frame
	public void Update () {
        Rect inset = transform.guiTexture.pixelInset;
        inset.x = (Screen.width - transform.guiTexture.pixelInset.width) /2;
        transform.guiTexture.pixelInset = inset;
        inset = transform.guiTexture.pixelInset;
        inset.y = (Screen.height - transform.guiTexture.pixelInset.height) /2;
        transform.guiTexture.pixelInset = inset;
	}
}
