/*
 * On start, applies the quality level saved under "quality", or defaultQL if none is saved.
 */
using UnityEngine;

[System.Serializable]
public class QualitySet : MonoBehaviour {

	public int defaultQL;
	
	public QualitySet() {
		defaultQL = 1;
	}

	public void Start () {
		// Passing true also applies the costly changes, such as anti-aliasing.
		QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality", defaultQL), true);
	}
}
