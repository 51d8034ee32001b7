/*
 * Broadcasts Load to MPController after a scene loads, then destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class LoadMP : MonoBehaviour {
	
	public void OnLevelWasLoaded(int level)
	{		
		GameObject.Find("MPController").BroadcastMessage("Load");
		Destroy(this.gameObject);
	}
}
