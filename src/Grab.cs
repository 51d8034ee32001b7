/*
 * Lets the player drag objects with a beam while "GodPower" is held. On a press, or on the first
 * frame a held beam hits something, it records the target, the offset from the hit point to the
 * object's position, and the distance to that point. Each held frame it then places the object so
 * the grabbed point stays that far along the aim direction. On release it restores physics and
 * clears all grab state. The beam's visibility drives the audio, as in Freeze.
 */
using UnityEngine;

[System.Serializable]
public class Grab : MonoBehaviour {

    public float distance = 50f;
    private LineRenderer lineRenderer;
    public Vector3 offset = new Vector3(0, -2, 0);
    private GameObject hitObj;
    /// <summary>
    /// Infinity marks "no grab distance" between grabs.
    /// </summary>
    private float hitDist = Mathf.Infinity;
    private Vector3 hitVel;
    public GameObject laserHit;
    public int experience = 5;
    
    // Use this for initialization
    public void Start () 
   {
        lineRenderer = (LineRenderer)gameObject.GetComponent(typeof(LineRenderer));
        lineRenderer.enabled = false;
   }
	
	// Update is called once per frame
	public void LateUpdate () {
        // LateUpdate runs after every Update of the frame, so the target is placed using this
        // frame's final aim.
        if (Time.timeScale > 0)
        {
            RaycastHit hit = new RaycastHit();

            // The same offset field sets the beam start here and holds the grab offset below. Once
            // a grab sets it, or a release zeroes it, the beam's start point moves too.
            lineRenderer.SetPosition(0, transform.position + offset);
            //if the button is pressed then store the info about the target
            if (Input.GetButtonDown("GodPower") && Physics.Raycast(transform.position, transform.forward, out hit, distance))
            {
                if(GameObject.FindWithTag("KongStats")) GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "physics", SendMessageOptions.DontRequireReceiver);
                lineRenderer.enabled = true;
                hitObj = hit.transform.gameObject;
                // An object named "Wormhole" is grabbed through its parent.
                if (hitObj.name =="Wormhole") hitObj = hitObj.transform.parent.gameObject;

                Camera.main.BroadcastMessage("Experience", experience);
                if (hit.rigidbody)  hitVel = hit.rigidbody.velocity;
                
                // Example: facing +z, a hit point 10 units away that lies 1 unit in front of the
                // object's centre gives offset (0,0,1) and hitDist 10.
                offset = hit.transform.position - hit.point;
                hitDist = Vector3.Distance(hit.point,transform.position);
            }

            //while CTRL is still held the target moves!
            if (Input.GetButton("GodPower") && hitObj != null)
            {
                lineRenderer.enabled = true;
                Vector3 point = new Vector3();
                // A fresh ray only places the beam's end and the hit effect. On a miss the beam
                // ends at the held object's position.
                if (Physics.Raycast(transform.position, transform.forward, out hit, distance))
                {
                    Instantiate(laserHit, hit.point, Quaternion.LookRotation(hit.normal));
                    point = hit.point;
                }
                else point = hitObj.transform.position;
                lineRenderer.SetPosition(1, point);
                if (Application.loadedLevelName == "Multiplayer")
                {
                    // The w component here is 2.
                    Vector4 tempLaser = new Vector4(point.x, point.y, point.z, 2);
                    transform.parent.SendMessage("GetLaser", tempLaser);
                }
                // Continuing the example, the centre lands at forward*10 + (0,0,1), so the grabbed
                // point stays 10 units ahead.
                hitObj.transform.position = transform.position + offset + transform.forward * hitDist;
            }
            else if (Input.GetButton("GodPower"))
            {
                lineRenderer.enabled = true;
                if (Physics.Raycast(transform.position, transform.forward, out hit, distance))
                {
                    // No object is held yet, so the first thing the held beam hits becomes the
                    // target. It is not redirected from "Wormhole" here, and its body is stopped
                    // and made kinematic so the drag is not fought by physics.
                    hitObj = hit.transform.gameObject;
                    if (hit.rigidbody)
                    {
                        hitVel = hit.rigidbody.velocity;
                        hit.rigidbody.velocity = Vector3.zero;
                        hit.rigidbody.isKinematic = true;
                    }

                    offset = hit.transform.position - hit.point;
                    hitDist = Vector3.Distance(hit.point,transform.position);
                }
                else lineRenderer.SetPosition(1, transform.position+transform.forward*distance);
                
            }

            //if CTRL is released then let go of the target
            else if (Input.GetButtonUp("GodPower"))
            {
                // Let go of the held body; one caught by sweeping the beam was made kinematic.
                if (hitObj && hitObj.rigidbody)
                {
                    hitObj.rigidbody.isKinematic = false;
                    hitObj.rigidbody.WakeUp();
                }
                hitObj = null;
                // Resetting all four fields makes the next press start a clean grab.
                hitDist = Mathf.Infinity;
                hitVel = Vector3.zero;
                offset = Vector3.zero;

                if (Application.loadedLevelName == "Multiplayer")
                {
                    Vector4 tempLaser = new Vector4(0,0,0,0);
                    transform.parent.SendMessage("GetLaser", tempLaser);
                }
            }
            //when not grabbing/dragging something then the beam is off
            else
                lineRenderer.enabled = false;
            

            // Play only when not already playing, so the clip is not restarted every frame.
            if (lineRenderer.enabled == true && !audio.isPlaying) audio.Play();
            if (lineRenderer.enabled == false) audio.Stop();

        }
	}
}
