/*
 * On start, broadcasts Load to the KongStats-tagged object and its children.
 */
using UnityEngine;

[System.Serializable]
public class LoadOnLevelLoad : MonoBehaviour {
	public void Start()
	{
		GameObject.FindWithTag("KongStats").BroadcastMessage("Load");
	}
}
