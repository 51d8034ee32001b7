/*
 * When useTFR is set, caps the application frame rate at targetFR once on start.
 */
using UnityEngine;

[System.Serializable]
public class PerformanceManager : MonoBehaviour {

	public bool useTFR;
	public int targetFR;
	
	public PerformanceManager() {
		this.targetFR = 40;
	}

	public void Start () {
		if (useTFR) Application.targetFrameRate = targetFR;
	}
	
	public void Update () {
	
	}
}
