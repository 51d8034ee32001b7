using UnityEngine;
// Looking at this I realize there may be redundant traces going on in each of these classes.
//This class allows the client to increase the mass of whatever object is being hit by the trace
// it is instantiated uner the MainCamera as a child.
[System.Serializable]
public class MassMod : MonoBehaviour{
// - Public Variables -
    private float modRate = 100; //Mass Amount that the object will gain
    public float initModRate = 100; //The amount it will be set back to after the kongregate user upgrade is received
    public float levelMod = 50; //The amount that will be incremented for each gaze portal level the user has
    public float distance = 1000; //The distance the editor can reach
    private LineRenderer lineRenderer; //LineRenderer component, as the visual effect for the editor
    public Vector3 offset; //value for the offset position of the beginning of the line renderer
    public GameObject modHit; //hit effect that is supposed to always look different
    public int experience = 5; // this numeric value is how much gp/resource the editor uses every time the mouse button is pressed

    void  Start (){
        // Getting the line renderer
        lineRenderer = (LineRenderer)gameObject.GetComponent(typeof(LineRenderer));
        lineRenderer.enabled = false;
    }
    void  Update (){

        //increment the modRate by the levelMod for each level the user has, then use PlayerPrefs to find the amount of levels they have
        modRate = initModRate + levelMod*PlayerPrefs.GetInt("GL", 1);
        if (Time.timeScale > 0) {
            //ray trace for the editor
            RaycastHit hit = new RaycastHit();
            //offset for the beginning of the line renderer
            lineRenderer.SetPosition(0, transform.position+offset);
            // Left button adds mass and right button removes it; left wins when both are held.
            // Hits without a rigidbody still show the beam and effect.
            if(Input.GetMouseButton(0) && Physics.Raycast(transform.position, transform.forward, out hit, distance)){
                // enabling the renderer, and rcopying the hit.transforms transform for our shader
                lineRenderer.enabled = true;
                lineRenderer.SetPosition(1, hit.point);
                //instantiate for the hit effect that is supposed to go with the color of whatever we hit
                Instantiate(modHit, hit.point, Quaternion.LookRotation(hit.normal));
                //if there is a rigidbody take our modRate times time
                if(hit.rigidbody)
                    hit.rigidbody.mass += modRate* Time.deltaTime;
                if (Application.loadedLevelName == "Multiplayer") {
                    Vector4 lc = new Vector4(hit.point.x, hit.point.y, hit.point.z, 2);
                    transform.parent.SendMessage("GetLaser", lc);
                }
            }
            else if(Input.GetMouseButton(1) && Physics.Raycast(transform.position, transform.forward, out hit, distance)){
                lineRenderer.enabled = true;
                lineRenderer.SetPosition(1, hit.point);
                Instantiate(modHit, hit.point, Quaternion.LookRotation(hit.normal));
                if(hit.rigidbody){
                    float mRate = modRate* Time.deltaTime;
                    // The step is skipped, not clamped, when it would leave 0.1 or less, so mass
                    // can stay somewhat above 0.1 with the beam on it. Unity rigidbodies need
                    // positive mass.
                    if(hit.rigidbody.mass - mRate > 0.1f)
                        hit.rigidbody.mass -= mRate;
                }
                if (Application.loadedLevelName == "Multiplayer") {
                    Vector4 lc = new Vector4(hit.point.x, hit.point.y, hit.point.z, 2);
                    transform.parent.SendMessage("GetLaser", lc);
                }
            }
            // otherwise, disable the line
            else{
                if (Application.loadedLevelName == "Multiplayer") {
                    Vector4 lc = new Vector4(0, 0,0,0);
                    transform.parent.SendMessage("GetLaser", lc);
                }
                lineRenderer.enabled = false;
            }

            // Usage and experience are reported once per press, and only when the press lands on
            // something within range.
            if(Input.GetMouseButtonDown(0) && Physics.Raycast(transform.position, transform.forward, out hit, distance)){
                //Activates kongregate experience
                GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "editor", SendMessageOptions.DontRequireReceiver);
                Camera.main.BroadcastMessage("Experience", experience);
            }
            if(Input.GetMouseButtonDown(1) && Physics.Raycast(transform.position, transform.forward, out hit, distance)){
                //Activates kongregate experience
                GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "editor", SendMessageOptions.DontRequireReceiver);
                Camera.main.BroadcastMessage("Experience", experience);
            }
        }
    }
}
