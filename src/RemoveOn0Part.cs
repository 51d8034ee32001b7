using UnityEngine;

[System.Serializable]
public class RemoveOn0Part : MonoBehaviour {
	
	private float startTime;
	
	public RemoveOn0Part() {}

	public void Start() {
		startTime = Time.time;
	}
	
	/// <summary>
	/// The 0.25 s grace period stops the object being destroyed before its particle system has
	/// emitted anything.
	/// </summary>
	public void Update () {
		//Check if Particle System Has no particles, and 0.25 seconds have passed, if so remove object
		if (!(Time.time < (startTime + 0.25f)))
			if ((particleSystem.particleCount == 0))
				Destroy(gameObject);
	
	}
}
