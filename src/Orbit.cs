using UnityEngine;
// This script attaches to the Main Camera, and allows a client to pinpoint 2 points and link them in a parent/child relation ship
[System.Serializable]
public class Orbit : MonoBehaviour {
// - Public Variables - 
    public float distance = 300;
    private GameObject hitObj1; // object that will become child
    private GameObject hitObj2; // object that will become parent
    /// <summary>
    /// Nothing reads or writes this value here.
    /// </summary>
    private float hitDist = float.PositiveInfinity; // used to initiate the first object, i think I do that the old fashioned way though.
    public int experience = 8; // this numeric value is how much gp/resource the weapon uses every time the mouse button is pressed
    public GameObject orbit; // reference to the OrbitPar Template


	void  Update (){
        // The tool's own object name shows the current selection, so the UI can display it.
        if(hitObj1 != null)
            transform.name = "Orbit - " + hitObj1.name;
        else
            transform.name = "Orbit - None Selected";

        if (Time.timeScale > 0) {
		//local storage for ray's raycast, otherwise no ray and no environment to work in.
            RaycastHit hit = new RaycastHit();
            // The first press selects the child; a later press on another object makes that object
            // the parent. Pressing on the child again takes it out of orbit and clears it.
            if(Input.GetButtonDown("GodPower") && Physics.Raycast(transform.position, transform.forward, out hit)){
                //Activates kongregate experience
                if(GameObject.FindWithTag("KongStats"))
                    GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "physics", SendMessageOptions.DontRequireReceiver);
                if(hitObj1 != null){
                    //if we are already aiming at it, and we click again that means we want to remove it (used to be necessary)
                    if(hit.transform.gameObject == hitObj1){
                        if(CheckOrbit(hitObj1))
                            RemoveOrbit(hitObj1);
                        hitObj1 = null;
                    }
                    // second we need to check if hitObj1 has any parents (This is necessary, or we are going to get a ton of nested objects)
                    else if(hitObj1.transform.parent == null){
                        hitObj2 = hit.transform.gameObject;
                        SetOrbit();
                    }
                }
                else if(hitObj1 == null)
                    hitObj1 = hit.transform.gameObject;
            }
            else if(Input.GetButtonDown("Zoom")){
                hitObj1 = null;
                hitObj2 = null;
            }
        }
	}
    /// <summary>
    /// An object counts as orbiting only if its direct parent carries RotateAroundAxis, which is
    /// the pivot SetOrbit creates.
    /// </summary>
    public virtual bool  CheckOrbit ( GameObject co  ){
    //here is where we check if anything is orbiting
        return co.transform.parent
        && co.transform.parent.GetComponent(typeof(RotateAroundAxis));
    }
    public virtual void  RemoveOrbit ( GameObject ro  ){
    // this is where we remove the orbit, just unparent the object, hitobj1 will never be null when we call this.

        Transform hitParent = ro.transform.parent;
        // The object is detached before its pivot is destroyed, since destroying the pivot would
        // also destroy its children.
        ro.transform.parent = null;
        if(hitParent)
            Destroy(hitParent.gameObject);
    }
    public virtual void  SetOrbit (){
    // invoked when the client has asked the camera to tie one object to the other.
        if(CheckOrbit(hitObj1))
            RemoveOrbit(hitObj1);
        // The pivot sits on the parent and faces from the child toward it, and the child keeps its
        // world position under it. Turning the pivot therefore swings the child around the parent.
        Quaternion objectRot = Quaternion.LookRotation(hitObj2.transform.position - hitObj1.transform.position);
        GameObject dupeObj = (GameObject)Instantiate(orbit, hitObj2.transform.position, objectRot);
        hitObj1.transform.parent = dupeObj.transform;
        dupeObj.transform.parent = hitObj2.transform;

        //Activates kongregate experience
        if(GameObject.FindWithTag("KongStats"))
            GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "physics", SendMessageOptions.DontRequireReceiver);
        Camera.main.BroadcastMessage("Experience", experience);
    }
}
