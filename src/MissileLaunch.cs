using UnityEngine;

//this is similar to Plasma Bolt.  Right clicks the mouse to fire a third person camera as a projectile instead of fire a plasma bolt, switches back to first person when it dies.
// this was an old way of doing it (like it said above, the camera as the projectile), it does, however, create a unique effect
[System.Serializable]
public class MissileLaunch : MonoBehaviour{
// - Public Variables -
    public GameObject plasmaBolt;
    public float fireRate = 0.5f; //Variable of time between non-simultaneous clicks of the mouse(seconds)
    /// <summary>
    /// Each level takes levelMod off this base, and the delay never drops below minFireRate. Level 1
    /// gives -0.25 - 0.15 = -0.4, which is raised to minFireRate 0.1.
    /// </summary>
    public float initFireRate = -0.25f; // The value that it is set back to after receiving player upgrades
    public float minFireRate = 0.1f; //Variable for the shortest time between clicks that the user can get through their upgrades
    public float levelMod = 0.15f; // Amount taken off the fireRate for each level the user has
    public float plasmaSpeed = 80; // how fast it will fly AFTER its death
    /// <summary>
    /// Negative infinity lets the first press fire at once.
    /// </summary>
    private float nextFire = float.NegativeInfinity; // using this hard coded allows it to be primed from the beginning
    public AudioClip fireSound; // sound that is played when the mouse is clicked
    public int experience = 5; // this numeric value is how much gp/resource the weapon uses every time the mouse button is pressed


    void  Update (){

        //decrement the fireRate by the levelMod for each level the user has, then use PlayerPrefs to find the amount of levels they have
        fireRate = initFireRate - levelMod*PlayerPrefs.GetInt("GL", 1);
        if(fireRate < minFireRate)
            fireRate = minFireRate;
        RaycastHit hit = new RaycastHit();
        //in order to fire the press and hold the control button
        if (Input.GetButton("GodPower") && Time.time >= nextFire && Time.timeScale > 0) {
            //Activates kongregate experience
            GameObject.FindWithTag("KongStats").BroadcastMessage("GPUse", "weapon", SendMessageOptions.DontRequireReceiver);
            Camera.main.BroadcastMessage("Experience", experience);
            // we instantiate at the position we need it to go and increment for the barrel length so it doesn't fire right from the camera.
            //because we can not have a floating script a parented camera, I just parented another camera to this object and since they are both rigidbody
            // the plasma bolt this causes no strange effects other than a little slower camera transition
            GameObject dupeBolt = (GameObject)Instantiate(plasmaBolt, transform.position + transform.forward * 1.45f,transform.rotation);
            // change the name to include the person that created (or rather, fired) the plasmabolt
            dupeBolt.name = PlayerPrefs.GetString("Name", "God") + "'s " + plasmaBolt.name;
            //add a target and seek it
            dupeBolt.rigidbody.AddForce(transform.forward * plasmaSpeed,ForceMode.Impulse);
            // Assumes the parent has a TargetInfoDisplay and the prefab a HomingMissile; if either
            // is missing this throws. With no target set, the missile keeps whatever target it
            // already had.
            if(((TargetInfoDisplay)transform.parent.GetComponent(typeof(TargetInfoDisplay))).target != null)
                ((HomingMissile)dupeBolt.GetComponent(typeof(HomingMissile))).target = ((TargetInfoDisplay)transform.parent.GetComponent(typeof(TargetInfoDisplay))).target;
            // this is a sound effect that plays every time the mouse button is clicked, it must be attached to the camera source
            // for sound, if attached to transform, the sound is instantiated as a sphere every time the effect is used and
            // that looks horrible!
            if(fireSound)
                audio.PlayOneShot(fireSound);
            // The cooldown starts from this shot, so holding the button fires once every fireRate
            // seconds.
            nextFire = Time.time + fireRate;
        }
    }
}
