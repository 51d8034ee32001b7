using UnityEngine;

// this script attaches to the main camera, and allows th user to right click to cast plasma bolts that do damage
[System.Serializable]
public class PlasmaBolt : MonoBehaviour {
// - Public Variables - 
    public GameObject plasmaBolt; // this is the variable that you drag your projectile object to
    public float fireRate = 0.5f; //Variable of time between non-simultaneous clicks of the mouse(seconds)
    public float initFireRate = -0.25f; // The value that it is set back to after receiving player upgrades
    public float minFireRate = 0.1f; //Variable for the shortest time between clicks that the user can get through their upgrades
    public float levelMod = 0.15f; // Amount taken off the fireRate for each level the user has
    public float plasmaSpeed = 80; // how fast is flies after creation.
    private float nextFire = float.NegativeInfinity; // using this hard coded allows it to be primed from the beginning
    public AudioClip fireSound; // Sound for when you fire it (attached to the camera, you want to hear it directly
    public int experience = 5; // this numeric value is how much gp/resource the weapon uses every time the mouse button is pressed

    void  Update (){
        // Each level takes 0.15 seconds off; the delay never drops below minFireRate, so level 1
        // gives -0.25 - 0.15 = -0.4, which is raised to 0.1 seconds.
        fireRate = initFireRate - levelMod*PlayerPrefs.GetInt("GL", 1);
        if(fireRate < minFireRate)
            fireRate = minFireRate;

        //This initializes an empty RaycastHit AKA a collider that will help things not function weirdly when you don't hit something
        RaycastHit hit = new RaycastHit();
        // need to press the right clock button which is connected to the control button
        if (Input.GetButton("GodPower") && Time.time >= nextFire && Time.timeScale > 0) {
            //Activates kongregate experience
            if(GameObject.FindWithTag("KongStats"))
                GameObject.FindWithTag("KongStats").SendMessage("GPUse", "Spawn", SendMessageOptions.DontRequireReceiver);
            Camera.main.BroadcastMessage("Experience", experience);
            // Spawned 1.45 units ahead so the bolt does not start inside the camera's collider.
            // The prefab must have a rigidbody for the impulse that follows.
            GameObject dupeBolt = (GameObject)Instantiate(plasmaBolt, transform.position + transform.forward * 1.45f,transform.rotation);
            dupeBolt.name = PlayerPrefs.GetString("Name", "God") + "'s " + plasmaBolt.name;
            dupeBolt.rigidbody.AddForce(transform.forward * plasmaSpeed,ForceMode.Impulse);
            // sonud effect, for some reason when attached to the cam we have to make the audio script a component, and we can only attach one sound effect
            if(fireSound)
                audio.PlayOneShot(fireSound);
            // makes it so they can't just keep going and going and going
            nextFire = Time.time + fireRate;
        }
    }
}
