using UnityEngine;
//This script will spawn objects based on the client's selection and whatever they kill start there
//this allows users to have things doe for them as well as player weapons
[System.Serializable]
public class ObjectSpawner : MonoBehaviour{
// - Public Variables -
    public GameObject[] objects; // objects that you will give the client
    /// <summary>
    /// Scale, mass and resources all share one factor in [1-variance, 1+variance]. With 0.25 a
    /// factor of 1.2 makes a mass-10 prefab 12.
    /// </summary>
    public float variance = 0.25f; //Percent of variation for the objects
    public float fireRate = 0.5f; //Variable of time between non-simultaneous clicks of the mouse(seconds)
    public float initFireRate = -0.25f; // The value that it is set back to after receiving player upgrades
    public float minFireRate = 0.1f; //Variable for the shortest time between clicks that the user can get through their upgrades
    public float levelMod = 0.15f; // Amount taken off the fireRate for each level the user has
    public float objectSpeed = 80; // how fast it will fly when it spawns
    private float nextFire = float.NegativeInfinity; // using this hard coded allows it to be primed from the beginning
    public AudioClip fireSound; // sound that is played when the mouse is clicked
    public int experience = 5; // this numeric value is how much gp/resource the weapon uses every time the mouse button is pressed;


    void  Update (){
       
        // The pause check sits here so the held button cannot keep spawning while timeScale is 0.
        if (Time.timeScale > 0) // we have to stop the user from continually spawning objects, they don't stop even when you pause, which is a huge problem. This should remedy it
            Spawn();
    }
    public virtual void  Spawn (){
        //decrement the fireRate by the levelMod for each level the user has, then use PlayerPrefs to find the amount of levels they have
        fireRate = initFireRate - levelMod*PlayerPrefs.GetInt("GL", 1);
        if(fireRate < minFireRate)
            fireRate = minFireRate;
        RaycastHit hit = new RaycastHit();
        //in order to fire the press and hold the control button
        if (Input.GetButton("GodPower") && Time.time >= nextFire) {
            // first we need to get a random number that can access one of our objects
            int randObj = Random.Range(0, objects.Length);
            // tie that random number to a floating point variable so we can multiply this with our mass to get a mass that is random
            // since this session teaches about randomness, we usually just do it to max number of objects
            float objVar = Random.Range(-variance,variance)+1;
            //since we want to have a varied size to it, tie the variant to the scale of the object, so it always grows proportionally
            Vector3 objScale = objVar*objects[randObj].transform.localScale;
            string objName = objects[randObj].name;
            // multiply the mass by the variance float to get a mass for it that makes sense (isn't just some arbitrary increment)
            float objMass = objects[randObj].transform.rigidbody.mass*objVar;
            float objMetal = 0;
            float objHydrogen = 0;
            if(objects[randObj].GetComponent(typeof(Res))){
                objMetal = (objects[randObj].GetComponent(typeof(Res)) as Res).metal*objVar;
                objHydrogen = (objects[randObj].GetComponent(typeof(Res)) as Res).hydrogen*objVar;
            }
            // store the transform data for the supericamera, since it needs to use the network instantiate function, and we have to make sure it
            // doesn't go back into this function, or it will cause a stack overflow.
            Vector3 pos = transform.position + transform.forward * 1.45f;
            Quaternion rot = transform.rotation;
            // since we are not connected to the internet there is no need to make it a network instantiate
            if (Application.loadedLevelName != "Multiplayer") {
                GameObject dupeObj = (GameObject)Instantiate(objects[randObj], pos, rot);
                dupeObj.transform.localScale = objScale;
                dupeObj.name = objName;
                if(dupeObj.rigidbody){
                    dupeObj.transform.rigidbody.mass = objMass;
                }
                if(dupeObj.GetComponent(typeof(Res))){
                    (dupeObj.GetComponent(typeof(Res)) as Res).metal = objMetal;
                    (dupeObj.GetComponent(typeof(Res)) as Res).hydrogen = objHydrogen;
                }
                // The existing rigidbody check above guards the mass only; this line still needs a
                // rigidbody.
                dupeObj.rigidbody.AddForce(transform.forward * objectSpeed,ForceMode.Impulse);
            }
            else {
                //But since we are connected we need to store the variables and network instantiate them from the Supercamera. Since network instantiations can't cross scripts properly
                Camera.main.SendMessage("SetPos", pos);
                Camera.main.SendMessage("SetRot", rot);
                Camera.main.SendMessage("SetScale", objScale);
                Camera.main.SendMessage("SetName", objName);
                Camera.main.SendMessage("SetMass", objMass);
                // Reads Res from the prefab directly, so in multiplayer every prefab needs a Res
                // component.
                Camera.main.SendMessage("SetMetal", new Vector2(objMetal, (objects[randObj].GetComponent(typeof(Res))as Res).maxMetal));
                Camera.main.SendMessage("SetHydrogen", new Vector2(objHydrogen, (objects[randObj].GetComponent(typeof(Res))as Res).maxHydrogen));
                Camera.main.SendMessage("SpawnObject", objects[randObj]);
            }
            //Activates kongregate experience
            if(GameObject.FindWithTag("KongStats"))
                GameObject.FindWithTag("KongStats").SendMessage("GPUse", "spawn", SendMessageOptions.DontRequireReceiver);
            Camera.main.BroadcastMessage("Experience", experience);
            if(fireSound)
                audio.PlayOneShot(fireSound);
            nextFire = Time.time + fireRate;
        }
    }
}
