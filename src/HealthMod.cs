using UnityEngine;
// This script attaches to the MainCamera.  It allows the user to increase the health of an object using a laser
[System.Serializable]
public class HealthMod : MonoBehaviour{
// - Public Variables -
    private float modRate = 20;
    public float initModRate = 20; //Lowest value it can be set to
    public float levelMod = 5; // Value that determines how much to increase the mod Rate for each level the user has
    public float distance = 1000; // The Distance the health effect can reach
    private LineRenderer lineRenderer; //Renderer for the line used as the visual for the editor tool
    public Vector3 offset; // offset for the beginning of the line renderer for the visual editor(how far it starts from the center of the camera and which side)
    public GameObject modHit; //duplicate when hit by the laser
    public int experience = 5; // this numeric value is how much gp/resource the editor uses every time the mouse button is pressed

    /// <summary>
    /// Caches the LineRenderer on this same object and hides it, so Update assumes one is attached;
    /// without it every SetPosition call throws.
    /// </summary>
    void  Start (){
        // getting the Line Renderer, from which we inherit
        lineRenderer = (LineRenderer)gameObject.GetComponent(typeof(LineRenderer));
        lineRenderer.enabled = false;
    }
    void  Update (){

        // Recomputed every frame from the stored level "GL" (default 1), so a level change takes
        // effect at once. With defaults at level 3: 20 + 5*3 = 35 max health per second.
        modRate = initModRate + levelMod*PlayerPrefs.GetInt("GL", 1);
        if (Time.timeScale > 0) {
            //Because our ray renderer begins at the center of our camera we need to make it begin at a point that looks like
            //it comes from our wrist device(we can offset it straight up on the Y axis using the line renderer's begin
            //position since line renderers are local coords not world
            RaycastHit hit = new RaycastHit();
            // The start point is reset every frame, even when the beam is hidden, so it follows
            // the camera as soon as the beam shows.
            lineRenderer.SetPosition(0, transform.position+ offset);
            // Left button raises max health and right button lowers it; the else-if means left
            // wins when both are held. The change is scaled by deltaTime so the rate is per
            // second, not per frame.
            if(Input.GetMouseButton(0) && Physics.Raycast(transform.position, transform.forward, out hit, distance)){ 
                // Health is checked before MicroHealth, so an object carrying both only has its
                // Health changed.
                if(hit.transform.GetComponent(typeof(Health))){
                    (hit.transform.GetComponent(typeof(Health)) as Health).maxHealth += modRate* Time.deltaTime;
                    lineRenderer.enabled = true;
                    lineRenderer.SetPosition(1, hit.point);
                    Instantiate(modHit, hit.point, Quaternion.LookRotation(hit.normal));
                    // The new current and max values go to the hit object so its own SyncHealth
                    // receiver can update; with no receiver on the object, SendMessage logs an
                    // error.
                    hit.transform.SendMessage("SyncHealth", new Vector2((hit.transform.GetComponent(typeof(Health)) as Health).curHealth,(hit.transform.GetComponent(typeof(Health)) as Health).maxHealth));
                }
                else if(hit.transform.GetComponent(typeof(MicroHealth))){
                    (hit.transform.GetComponent(typeof(MicroHealth)) as MicroHealth).maxHealth += modRate* Time.deltaTime;
                    lineRenderer.enabled = true;
                    lineRenderer.SetPosition(1, hit.point);
                    Instantiate(modHit, hit.point, Quaternion.LookRotation(hit.normal));
                    hit.transform.SendMessage("SyncHealth", new Vector2((hit.transform.GetComponent(typeof(MicroHealth)) as MicroHealth).curHealth,(hit.transform.GetComponent(typeof(MicroHealth)) as MicroHealth).maxHealth));
                }
                // The 4th component tags the beam kind for the parent's GetLaser receiver; this
                // tool sends 2, Laser sends 1, and all zeros means no beam.
                if (Application.loadedLevelName == "Multiplayer") {
                    Vector4 lc = new Vector4(hit.point.x, hit.point.y, hit.point.z, 2);
                    transform.parent.SendMessage("GetLaser", lc);
                }
            }
            else if(Input.GetMouseButton(1) && Physics.Raycast(transform.position, transform.forward, out hit, distance)){ 
                // we don't want to make it decrease if it is at 0 or less
                if(hit.transform.GetComponent(typeof(Health)) && (hit.transform.GetComponent(typeof(Health)) as Health).maxHealth > 0){
                    (hit.transform.GetComponent(typeof(Health)) as Health).maxHealth -= modRate* Time.deltaTime;
                    // The max > 0 test above only guards the start of the frame, so one large step
                    // can still go below zero; the clamp just below catches that.
                    lineRenderer.enabled = true;
                    lineRenderer.SetPosition(1, hit.point);
                    Instantiate(modHit, hit.point, Quaternion.LookRotation(hit.normal));
                    // we don't want it to go to 0 because it may cause a division by 0 error
                    if((hit.transform.GetComponent(typeof(Health)) as Health).maxHealth < 0)
                        (hit.transform.GetComponent(typeof(Health)) as Health).maxHealth = 0.1f;
                    hit.transform.SendMessage("SyncHealth", new Vector2((hit.transform.GetComponent(typeof(Health)) as Health).curHealth,(hit.transform.GetComponent(typeof(Health)) as Health).maxHealth));
                }
                else if(hit.transform.GetComponent(typeof(MicroHealth)) && (hit.transform.GetComponent(typeof(MicroHealth)) as MicroHealth).maxHealth > 0){
                    (hit.transform.GetComponent(typeof(MicroHealth)) as MicroHealth).maxHealth -= modRate* Time.deltaTime;
                    lineRenderer.enabled = true;
                    lineRenderer.SetPosition(1, hit.point);
                    Instantiate(modHit, hit.point, Quaternion.LookRotation(hit.normal));
                    if((hit.transform.GetComponent(typeof(MicroHealth)) as MicroHealth).maxHealth < 0)
                        (hit.transform.GetComponent(typeof(MicroHealth)) as MicroHealth).maxHealth = 0.1f;
                    hit.transform.SendMessage("SyncHealth", new Vector2((hit.transform.GetComponent(typeof(MicroHealth)) as MicroHealth).curHealth,(hit.transform.GetComponent(typeof(MicroHealth)) as MicroHealth).maxHealth));
                }
                // Sent even when the hit object has no health component, so other players see the
                // beam on any surface.
                if (Application.loadedLevelName == "Multiplayer") {
                    Vector4 lc = new Vector4(hit.point.x, hit.point.y, hit.point.z, 2);
                    transform.parent.SendMessage("GetLaser", lc);
                }
            }
            else{
                if (Application.loadedLevelName == "Multiplayer") {
                    Vector4 lc = new Vector4(0, 0,0,0);
                    transform.parent.SendMessage("GetLaser", lc);
                }
                lineRenderer.enabled = false;
            }

            // Usage and experience are counted once per press, not per held frame, and only when
            // the press lands on something within range.
            if(Input.GetMouseButtonDown(0) && Physics.Raycast(transform.position, transform.forward, out hit, distance)){
                //Activates kongregate experience
                GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "editor", SendMessageOptions.DontRequireReceiver);
                // FindWithTag returns null when no object carries the tag, so this line throws in
                // scenes without one.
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
