using UnityEngine;
// This script attaches to the MainCamera.  It allows the user to shoot a hitscan laser
[System.Serializable]
public class Laser : MonoBehaviour{
// - Public Variables - 
    public float damage = 200; //The amount of damage that would be done
    /// <summary>
    /// damage is overwritten every frame from these values, so editing damage in the inspector has
    /// no effect. Level 2 gives 200 + 25*2 = 250 per second.
    /// </summary>
    public float initDamage = 200;//Value that is used to set the damage back to how it was before the kongregate user upgrades updated the damage dealt
    public float levelMod = 25;//Variable to set how much the damage increments for each level the user has
    public float distance = 50; // the range at which the laser can hit things
    private LineRenderer lineRenderer; // line renderer component that is used as the visual effect
    public Vector3 offset; //where the line renderer begins
    public GameObject laserHit; // prefab for the hit effect that is supposed to fit the object hit
    public int experience = 5; // this numeric value is how much gp/resource the weapon uses every time the mouse button is pressed

    void  Start (){
        // Storing the lineRenderer from which we are inheriting
        lineRenderer = (LineRenderer)gameObject.GetComponent(typeof(LineRenderer));
        lineRenderer.enabled = false;
        // Removes an old stored damage value so it cannot be read later; the damage used here
        // always comes from the level.
        if(PlayerPrefs.GetFloat("laserDamage") != 0)
            PlayerPrefs.DeleteKey("laserDamage");
    }
    void  Update (){
        damage = initDamage + levelMod*PlayerPrefs.GetInt("GL", 1);
        if (Time.timeScale > 0) {
            // local variable for the ray trace
            RaycastHit hit = new RaycastHit();
            //While the button is held (hold down)
            lineRenderer.SetPosition(0, transform.position+ offset);
            // Damage is scaled by deltaTime, so holding the beam deals damage per second whatever
            // the frame rate.
            if(Input.GetButton("GodPower") && Physics.Raycast(transform.position, transform.forward, out hit, distance)){
                lineRenderer.enabled = true;
                lineRenderer.SetPosition(1, hit.point);
                if (Application.loadedLevelName == "Multiplayer") {
                    Vector4 lc = new Vector4(hit.point.x, hit.point.y, hit.point.z, 1);
                    transform.parent.SendMessage("GetLaser", lc);
                }
                // Broadcast reaches every child of the hit transform, and objects without a Damage
                // receiver are skipped without error.
                hit.transform.BroadcastMessage("Damage", damage * Time.deltaTime, SendMessageOptions.DontRequireReceiver);
                Instantiate(laserHit, hit.point, Quaternion.LookRotation(hit.normal));
            }
                // these two need no code except for the visual effect because nothin is effected.
                // we just show the client that it missed (it could just miss if it goes too fast or if they
                // have a horrible connection
            else if(Input.GetButton("GodPower")){
                lineRenderer.enabled = true;
                lineRenderer.SetPosition(1, transform.position + transform.forward*distance);
            }
            else{
                if (Application.loadedLevelName == "Multiplayer") {
                    Vector4 lc = new Vector4(0,0,0,0);
                    transform.parent.SendMessage("GetLaser", lc);
                }
                lineRenderer.enabled = false;
            }
            //this is how we do sound effects for the laser.
            //we check if we can hear it first, then toggle the volume of the audiosource (in my case I named it audio)
            if(lineRenderer.enabled && !audio.isPlaying)
                audio.Play();
            if(!lineRenderer.enabled)
                audio.Stop();

            // Counted on the press frame, whether or not the beam hits anything.
            if(Input.GetButtonDown("GodPower")){
                //Activates kongregate experience
                GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "weapon", SendMessageOptions.DontRequireReceiver);
                Camera.main.BroadcastMessage("Experience", experience);
            }
        }
    }
}
