/*
 * Spawns ships around a planet that pays for them with the metal in its Res component. Each Update
 * copies the ship prefabs and targeting flag from the Planet component's empire. Then, when metal
 * covers frigateCost and delay has passed since the last build, it counts the Ship-tagged vehicles
 * whose home is this object and builds a frigate if fewer than maxShips exist. Outside the
 * Multiplayer level ships are instantiated directly; inside it the spawn values go to the main
 * camera by message, ending with SpawnObject. SetEmpire records the empire and passes it to each
 * ship based here.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ManufactureShips : MonoBehaviour
{
    public float frigateCost = 25.0f;
    public float destroyerCost = 150.0f;
    //Assigned based on empire:
    public GameObject[] ships;
    public float delay = 1.0f;
    /// <summary>
    /// Time of the last build; negative infinity allows the first build immediately.
    /// </summary>
    public float last = -Mathf.Infinity;
    /// <summary>
    /// Spawn offset from this object's position; when spherical is set, each build replaces it with
    /// a random point.
    /// </summary>
    public Vector3 offset = Vector3.zero;
    public Vector3 offset2 = Vector3.zero;
    float lastSnuke = -Mathf.Infinity;
    public int maxShips = 8;
    public bool spherical = false;

    public bool advancedTargeting = false;

    public object empire;

    /// <summary>
    /// Counters appended to ship names, starting at 1.
    /// </summary>
    int frigs = 1;
    int dests = 1;
    int trigs = 1;
    int trans = 1;

    public virtual void Update()
    {
        //Determine ships based on empire:
        if (((Planet)transform.GetComponent("Planet")).empire)
        {
            Transform e = ((Planet)transform.GetComponent("Planet")).empire;
            ships = ((Empire)e.GetComponent("Empire")).ships;
            advancedTargeting = ((Empire)e.GetComponent("Empire")).advancedTargeting;
        }

        //Count number of ships:
        int k;

        if (((Res)this.gameObject.GetComponent("Res")).metal >= frigateCost)
        {
            if (Time.time >= (last + delay))
            {
                GameObject[] plist = GameObject.FindGameObjectsWithTag("Ship");
                int numFriggers = 0;

                if (plist.Length > 0)
                {
                    for (k = 0; k < plist.Length; k++)
                    {
                        SpaceVehicle vehicle = (SpaceVehicle)plist[k].GetComponent("SpaceVehicle");
                        // Objects without a SpaceVehicle are not counted.
                        if (vehicle && vehicle.home == gameObject)
                        {
                            numFriggers++;
                        }
                    }
                }

                // At most one frigate per delay period: with delay 1 and maxShips 8, enough metal
                // gives eight ships after about eight seconds.
                if (numFriggers < maxShips)
                {
                    NewFrigate();
                }
            }
        }
    }

    public virtual void NewFrigate()
    {
        //Create new frigate:

        if (spherical)
        {
            // For example, localScale.x 2 places the ship 25 units out in a random direction.
            offset = Random.onUnitSphere * (10.0f * transform.localScale.x + 5.0f);
        }

        GameObject friggy;

        if (Application.loadedLevelName != "Multiplayer")
        {
            // The offset vector also serves as Euler angles for the spawn rotation.
            friggy = (GameObject)Instantiate(ships[0], transform.position + offset, Quaternion.Euler(offset));
            ((SpaceVehicle)friggy.GetComponent("SpaceVehicle")).home = gameObject;
            ((SpaceVehicle)friggy.GetComponent("SpaceVehicle")).advancedTargeting = advancedTargeting;
            friggy.SendMessage("SetEmpire", empire);

            friggy.name = name + " " + ships[0].name + " " + frigs.ToString();
            // Dock goes to this object's components with the new ship as argument.
            transform.SendMessage("Dock", friggy);
        }
        else
        {
            // Each setter is sent before SpawnObject, so the values are in place when the spawn
            // request is made.
            Camera.main.SendMessage("SetSource", gameObject);
            Camera.main.SendMessage("SetEmpire", empire);

            Camera.main.SendMessage("SetName", name + " " + ships[0].name + " " + frigs.ToString());
            Camera.main.SendMessage("SetPos", transform.position + offset);
            Camera.main.SendMessage("SetRot", offset);

            Camera.main.SendMessage("SpawnObject", ships[0]);
        }

        frigs++;

        last = Time.time;

        //Decrease the metal of whatever's building these by cost of frigate
        ((Res)transform.GetComponent("Res")).metal = ((Res)transform.GetComponent("Res")).metal - frigateCost;
    }

    public virtual void NewDestroyer()
    {
        //Create new destroyer:

        if (spherical)
        {
            // Spawn distance is the collider's radius, read by property name, plus 9.5.
            float cColl = (float)UnityRuntimeServices.GetProperty(collider, "radius") + 9.5f;
            offset = Random.onUnitSphere * cColl;
        }

        GameObject dessy = (GameObject)Instantiate(ships[1], transform.position + offset, Quaternion.Euler(offset));

        ((SpaceVehicle)dessy.GetComponent("SpaceVehicle")).home = gameObject;
        ((SpaceVehicle)dessy.GetComponent("SpaceVehicle")).advancedTargeting = advancedTargeting;

        // Destroyers take their number from the frigate counter and advance it.
        dessy.name = name + " " + ships[1].name + " " + frigs.ToString();

        frigs++;
        last = Time.time;

        //Decrease the metal of whatever's building these by cost of destroyer
        ((Res)transform.GetComponent("Res")).metal = ((Res)transform.GetComponent("Res")).metal - destroyerCost;
    }

    public virtual void NewTransport()
    {
        //Create new transport:

        if (spherical)
        {
            offset = Random.onUnitSphere * ((float)UnityRuntimeServices.GetProperty(collider, "radius") + 9.5f);
        }

        GameObject transport = (GameObject)Instantiate(ships[1], transform.position + offset, Quaternion.Euler(offset));

        ((SpaceVehicle)transport.GetComponent("SpaceVehicle")).home = gameObject;
        ((SpaceVehicle)transport.GetComponent("SpaceVehicle")).advancedTargeting = advancedTargeting;

        // Transports are numbered by their own counter.
        transport.name = name + " " + ships[1].name + " " + trans.ToString();

        trans++;
        last = Time.time;

        //Decrease the metal of whatever's building these by cost of destroyer
        ((Res)transform.GetComponent("Res")).metal = ((Res)transform.GetComponent("Res")).metal - destroyerCost;
    }

    public virtual void SetEmpire(Transform t)
    {
        empire = t;

        GameObject[] plist = GameObject.FindGameObjectsWithTag("Ship");

        int s;

        for (s = 0; s < plist.Length; s++)
        {
            if (plist[s].GetComponent("SpaceVehicle"))
            {
                // Only ships whose home is this object receive the new empire.
                if (((SpaceVehicle)plist[s].GetComponent("SpaceVehicle")).home == gameObject)
                {
                    plist[s].SendMessage("SetEmpire", empire);
                }
            }
        }
    }
}
