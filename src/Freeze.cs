/*
 * While the game is unpaused and the "GodPower" button is held, casts a ray forward and draws a
 * LineRenderer beam to the hit point, or to full range on a miss. A hit rigidbody has its velocity
 * zeroed directly, or through messages in the "Multiplayer" level. A hit object whose parent
 * carries "RotateAroundAxis" is freed from that parent. Whether the beam is shown decides whether
 * the audio clip plays, and each new press reports usage and awards experience.
 */
using UnityEngine;

[System.Serializable]
public class Freeze : MonoBehaviour {

    public float distance = 50f;
    private LineRenderer lineRenderer;
    public Vector3 offset = new Vector3(0, -2, 0);
    private GameObject hitObj;
    private Vector3 hitOffset;
    public GameObject laserHit;
    public int experience = 5;

    // Use this for initialization
    public void Start()
    {
        // Update uses this cached renderer every frame, so the object needs a LineRenderer.
        lineRenderer = (LineRenderer)gameObject.GetComponent(typeof(LineRenderer));
        lineRenderer.enabled = false;
    }

    // Update is called once per frame
    public void Update()
    {
        // With a time scale of zero nothing runs, and the beam and sound keep their last state.
        if (Time.timeScale > 0)
        {
            RaycastHit hit = new RaycastHit();
            // The beam starts at position plus offset, 2 units below by default, but the ray below
            // starts at the object itself.
            lineRenderer.SetPosition(0, transform.position + offset);
            if (Input.GetButton("GodPower") && Physics.Raycast(transform.position, transform.forward, out hit, distance))
            {
                lineRenderer.enabled = true;
                lineRenderer.SetPosition(1, hit.point);


                if (hit.rigidbody)
                {
                    // Outside "Multiplayer" the body stops at once. Inside it, the stop goes to
                    // the hit object as messages, and the parent receives the hit point with 3 in
                    // the w component.
                    if (Application.loadedLevelName != "Multiplayer")
                    {
                        hit.rigidbody.velocity = Vector3.zero;
                        hit.rigidbody.angularVelocity = Vector3.zero;
                    }
                    else
                    {
                        hit.transform.SendMessage("SendVelocity", Vector3.zero);
                        hit.transform.SendMessage("SendAVelocity", Vector3.zero);
                        Vector4 tempLaser = new Vector4(hit.point.x, hit.point.y, hit.point.z, 3);
                        transform.parent.SendMessage("GetLaser", tempLaser);
                    }
                }
                // The hit object is detached before its orbit parent is destroyed, so it survives.
                if (CheckOrbit(hit.transform.gameObject)) RemoveOrbit(hit.transform.gameObject);

                // A hit effect spawns on every frame the beam touches something, facing along the
                // surface normal.
                Instantiate(laserHit, hit.point, Quaternion.LookRotation(hit.normal));
            }
            else if (Input.GetButton("GodPower"))
            {
                lineRenderer.enabled = true;
                // On a miss the beam ends at full range, for example 50 units straight ahead.
                Vector3 point = transform.position + transform.forward * distance;
                lineRenderer.SetPosition(1, point);
                if (Application.loadedLevelName == "Multiplayer")
                {
                    Vector4 tempLaser = new Vector4(point.x, point.y, point.z, 3);
                    transform.parent.SendMessage("GetLaser", tempLaser);
                }
            }
            else if (Input.GetButtonUp("GodPower"))
            {
                if (Application.loadedLevelName == "Multiplayer")
                {
                    Vector4 tempLaser = new Vector4(0, 0, 0, 0);
                    transform.parent.SendMessage("GetLaser", tempLaser);
                }
            }
            else
                lineRenderer.enabled = false;

            // Play starts the clip when the beam comes on and leaves it playing while it stays on.
            if (lineRenderer.enabled == true && !audio.isPlaying) audio.Play();
            if (lineRenderer.enabled == false) audio.Stop();


            // This runs once per press, not on every held frame.
            if (Input.GetButtonDown("GodPower"))
            {
                GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "physics", SendMessageOptions.DontRequireReceiver);
                Camera.main.BroadcastMessage("Experience", experience);
            }
        }
    }

    /// <summary>
    /// Returns true only when the object has a parent with a component named "RotateAroundAxis".
    /// </summary>
    public bool CheckOrbit(GameObject co)
    {
        bool orbit = false;
        if (co.transform.parent)
            if (co.transform.parent.GetComponent("RotateAroundAxis")) orbit = true;
        return orbit;
    }

    /// <summary>
    /// Needs a parent, which CheckOrbit confirms first. Clearing the parent comes first because
    /// destroying a GameObject also destroys its children.
    /// </summary>
    public void RemoveOrbit(GameObject ro)
    {
        Transform temp = ro.transform.parent;
        ro.transform.parent = null;
        Destroy(temp.gameObject);
    }
}
