using UnityEngine;
// this script attaches to the Main Camera, and allows the client to place individual objects on a planet with the option to
// offset by their colliders
[System.Serializable]
public class PlaceOnPlanet : MonoBehaviour {
// - Public Variables -
    public GameObject spawn; // slot for the object we want to spawn
    public float spawnDelay = 2; // time in seconds before we can spawn again
    public float lastTime;

    /// <summary>
    /// The cooldown is checked against lastTime, but the branch is empty, so a press does nothing.
    /// </summary>
    void  Update (){

        // in order to spawn something the user must hold control and not have this in their cooldown
        if (Input.GetButtonDown("GodPower") && Time.time >= lastTime + spawnDelay) {

		}
    }
}
