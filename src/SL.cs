/*
 * Saves every scene object tagged Star, Planet, Ship, Asteroid or Nebula into PlayerPrefs and
 * recreates them from prefabs on load. Save first calls DeleteSave, which uses the previously
 * stored count to clear the old index-suffixed keys. It then writes a new count and, for each
 * object, its tag, name, position, rotation, scale and optional empire, resource, health and mass
 * values. Load reads that count, instantiates a prefab chosen by tag and name substring for each
 * index, and overwrites its transform. It then restores whichever optional values were saved and
 * reattaches empires found in the scene by name.
 */
using UnityEngine;
using System.Linq;
	
[System.Serializable]
public class SL : MonoBehaviour {

	// A dynamic array that holds references to the main objects in the scene
	private GameObject[] objs;
		
	// Store lists of our objects
	private GameObject[] stars;
	/// <summary>
	/// These arrays are filled only by Save, which re-queries the scene on every call; Load does
	/// not read them.
	/// </summary>
	private GameObject[] planets;
	private GameObject[] ships;
	private GameObject[] asteroids;
	private GameObject[] nebulas;
	
	/// <summary>
	/// Load instantiates this single prefab for every saved Nebula, whatever its saved name, so
	/// unlike the other categories it is not an array.
	/// </summary>
	public GameObject nebula;
	
	// For our GameObject prefabs	
	public GameObject[] starPrefabs;
	/// <summary>
	/// Load picks prefabs by fixed index: planets are Earth, Dune, Pandora, Fortuna; ships are
	/// Frigate, Fighter, Sniper, Shipyard; asteroids are Stony then Metallic. The inspector arrays
	/// must hold at least that many entries in that order.
	/// </summary>
	public GameObject[] planetPrefabs;
	public GameObject[] shipPrefabs;
	public GameObject[] asteroidPrefabs;
	
	// Erases all previously saved object data from the PlayerPrefs
	public virtual void DeleteSave() {
		
		
		// Relies on sObjsLength from the previous Save to know how many index-suffixed key groups
		// exist; the count key itself stays and is overwritten by the next Save.
		if( PlayerPrefs.HasKey( "sObjsLength" )) {
			// Erase and previous saves
			for( int i = 0; i < PlayerPrefs.GetInt( "sObjsLength", 0 ); i++) {
				// Each object at index i owns keys suffixed with that index, e.g. index 2 gives
				// sTag2, sName2 and sObj2X through sObj2RW.
				PlayerPrefs.DeleteKey( "sTag" + i.ToString() );
				PlayerPrefs.DeleteKey( "sName" + i.ToString() );
				PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "X" );
				PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "Y" );
				PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "Z" );
				PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "SX" );
				PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "SY" );
				PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "SZ" );
				PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "RX" );
				PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "RY" );
				PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "RZ" );
				PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "RW" );
				// Optional keys are checked before deletion because Save writes them only when the
				// object had the matching component and a qualifying value.
				if( PlayerPrefs.HasKey("sEmpire" + i.ToString()) )
					PlayerPrefs.DeleteKey("sEmpire" + i.ToString());
				if( PlayerPrefs.HasKey( "sObj" + i.ToString() + "Metal" ) ) {
					PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "Metal" );
					PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "MaxMetal" );
				}
				if( PlayerPrefs.HasKey( "sObj" + i.ToString() + "Hydrogen" ) ) {
					PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "Hydrogen" );
					PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "MaxHydrogen" );
				}
				// Mirrors Save's else-if: an object stores either the Health pair or the
				// MicroHealth pair, never both.
				if( PlayerPrefs.HasKey( "sObj" + i.ToString() + "CHealth" ) ) {
					PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "CHealth" );
					PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "MHealth" );
				} else if( PlayerPrefs.HasKey( "sObj" + i.ToString() + "MicroCHealth" ) ) {
					PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "MicroCHealth" );
					PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "MicroMHealth" );
				}
				if( PlayerPrefs.HasKey( "sObj" + i.ToString() + "Mass" ) )
					PlayerPrefs.DeleteKey( "sObj" + i.ToString() + "Mass" );
			}
		}
		
	}
	
	// Saves all relevant info on each object.
	public virtual void Save() {
		
		// Clearing first matters for indices reused by a different object: a stale optional key,
		// such as Metal from the object previously at that index, would otherwise be applied by
		// Load.
		DeleteSave();

		// Find all gameObjects of the following tags
		stars = GameObject.FindGameObjectsWithTag("Star");
		planets = GameObject.FindGameObjectsWithTag("Planet");
		ships = GameObject.FindGameObjectsWithTag("Ship");
		asteroids = GameObject.FindGameObjectsWithTag("Asteroid");
		// Objects without one of these five tags, including empires, are not saved; Load instead
		// looks up empires already present in the scene.
		nebulas = GameObject.FindGameObjectsWithTag("Nebula");
		
		// Using the above 'Find' arrays, create an entire list of the gameObjects
		objs = stars.Concat(planets).Concat(ships).Concat(asteroids).Concat(nebulas).ToArray();
		
		// Save how many objs we need to load
		PlayerPrefs.SetInt("sObjsLength", objs.Length);
		
		// Save all of our objs data
		for( int i = 0; i < objs.Length; i++ ) {
			
			// Index i follows the concatenation order: stars first, then planets, ships, asteroids
			// and nebulas, so with 2 stars and 3 planets the first planet is saved as index 2.
			GameObject obj = objs[i];
			PlayerPrefs.SetString("sTag" + i.ToString(), obj.tag);
			PlayerPrefs.SetString("sName" + i.ToString(), obj.name);
			PlayerPrefs.SetFloat("sObj" + i.ToString() + "X", obj.transform.position.x);
			PlayerPrefs.SetFloat("sObj" + i.ToString() + "Y", obj.transform.position.y);
			PlayerPrefs.SetFloat("sObj" + i.ToString() + "Z", obj.transform.position.z);
			// Raw quaternion components are stored rather than Euler angles, so Load rebuilds the
			// rotation from the same four values.
			PlayerPrefs.SetFloat("sObj" + i.ToString() + "RX", obj.transform.rotation.x);
			PlayerPrefs.SetFloat("sObj" + i.ToString() + "RY", obj.transform.rotation.y);
			PlayerPrefs.SetFloat("sObj" + i.ToString() + "RZ", obj.transform.rotation.z);
			PlayerPrefs.SetFloat("sObj" + i.ToString() + "RW", obj.transform.rotation.w);
			PlayerPrefs.SetFloat("sObj" + i.ToString() + "SX", obj.transform.localScale.x);
			PlayerPrefs.SetFloat("sObj" + i.ToString() + "SY", obj.transform.localScale.y);
			PlayerPrefs.SetFloat("sObj" + i.ToString() + "SZ", obj.transform.localScale.z);
			// Planet is checked before SpaceVehicle, so an object with both saves its Planet's
			// empire; the empire is stored by GameObject name and resolved back to a Transform on
			// load.
			string empireName = null;
			if( obj.GetComponent(typeof(Planet)) ) {
				empireName = ((Planet)obj.GetComponent(typeof(Planet))).empire.gameObject.name;
				PlayerPrefs.SetString("sEmpire" + i.ToString(), empireName);
			}
			else if( obj.GetComponent(typeof(SpaceVehicle)) ) {
				empireName = ((SpaceVehicle)obj.GetComponent(typeof(SpaceVehicle))).empire.gameObject.name;
				PlayerPrefs.SetString("sEmpire" + i.ToString(), empireName);
			}
			// Metal and hydrogen are saved only when their maximum is above zero, so a Res with
			// maxMetal 0 writes no Metal keys and the loaded prefab keeps its own values.
			if( obj.GetComponent(typeof(Res)) && ( ((Res)obj.GetComponent(typeof(Res))).maxMetal > 0 ) ) {
				PlayerPrefs.SetFloat("sObj" + i.ToString() + "Metal", ((Res)obj.GetComponent(typeof(Res))).metal);
				PlayerPrefs.SetFloat("sObj" + i.ToString() + "MaxMetal", ((Res)obj.GetComponent(typeof(Res))).maxMetal);
			}
			if( obj.GetComponent(typeof(Res)) && ( ((Res)obj.GetComponent(typeof(Res))).maxHydrogen > 0 ) ) {
				PlayerPrefs.SetFloat("sObj" + i.ToString() + "Hydrogen", ((Res)obj.GetComponent(typeof(Res))).hydrogen);
				PlayerPrefs.SetFloat("sObj" + i.ToString() + "MaxHydrogen", ((Res)obj.GetComponent(typeof(Res))).maxHydrogen);
			}
			// Health is saved only while curHealth is above zero; a Health at 0 falls through to
			// the MicroHealth check, and if neither qualifies the loaded prefab keeps its own
			// health values.
			if( obj.GetComponent(typeof(Health)) && ( ((Health)obj.GetComponent(typeof(Health))).curHealth > 0 ) ) {
				PlayerPrefs.SetFloat("sObj" + i.ToString() + "CHealth", ((Health)obj.GetComponent(typeof(Health))).curHealth);
				PlayerPrefs.SetFloat("sObj" + i.ToString() + "MHealth", ((Health)obj.GetComponent(typeof(Health))).maxHealth);
			} else if( obj.GetComponent(typeof(MicroHealth)) && ( ((MicroHealth)obj.GetComponent(typeof(MicroHealth))).curHealth > 0 ) ) {
				PlayerPrefs.SetFloat("sObj" + i.ToString() + "MicroCHealth", ((MicroHealth)obj.GetComponent(typeof(MicroHealth))).curHealth);
				PlayerPrefs.SetFloat("sObj" + i.ToString() + "MicroMHealth", ((MicroHealth)obj.GetComponent(typeof(MicroHealth))).maxHealth);
			}
			// Mass is the only Rigidbody value saved; velocity and other physics state are not
			// stored.
			if( obj.rigidbody )
				PlayerPrefs.SetFloat("sObj" + i.ToString() + "Mass", obj.rigidbody.mass );
		}
		// print is MonoBehaviour's shortcut to Debug.Log.
		print("Game Saved");
	}
	
	// Loads all objects back into the game from the last time the user saved
	public virtual void Load() {

		// Loop through all objs we saved in the Prefs
		for (int i = 0; i < PlayerPrefs.GetInt("sObjsLength", 0); i++) {
			
			// Set obj to null and read its saved tag and name
			GameObject obj = null;
			// The tag selects the prefab category and the name the specific prefab, matched by
			// substring so names with extra text still match.
			string objTag = PlayerPrefs.GetString("sTag" + i.ToString(), string.Empty);
			string objName = PlayerPrefs.GetString("sName" + i.ToString(), string.Empty);
			
			// Load the stars
			if( objTag == "Star" ) {
				obj = (GameObject) Instantiate(starPrefabs[0], Vector3.zero, Quaternion.Euler(0, 0, 0));
				// Every star uses the first star prefab without consulting the saved name.
				// Renaming after the prefab replaces the (Clone) suffix Instantiate adds, so the
				// next Save stores a name the substring checks still recognise.
				obj.name = starPrefabs[0].name;
			}
			
			// Nebulas always come from the single nebula prefab and get the fixed name Nebula.
			if ( objTag == "Nebula" ) {
				obj = (GameObject) Instantiate(nebula, Vector3.zero, Quaternion.Euler(0, 0, 0));
				obj.name = "Nebula";
			}
			
			// Load the planets
			else if( objTag == "Planet" ) {
				// Checks run in order and the first substring match wins, so a name containing
				// both Earth and Dune loads the Earth prefab.
				if( objName.Contains("Earth") ) {
					obj = (GameObject) Instantiate(planetPrefabs[0], Vector3.zero, Quaternion.Euler(0, 0, 0));
					obj.name = planetPrefabs[0].name;
				}
				else if( objName.Contains("Dune") ) {
					obj = (GameObject) Instantiate(planetPrefabs[1], Vector3.zero, Quaternion.Euler(0, 0, 0));
					obj.name = planetPrefabs[1].name;
				}
				else if( objName.Contains("Pandora") ) {
					obj = (GameObject) Instantiate(planetPrefabs[2], Vector3.zero, Quaternion.Euler(0, 0, 0));
					obj.name = planetPrefabs[2].name;
				}
				else if( objName.Contains("Fortuna") ) {
					obj = (GameObject) Instantiate(planetPrefabs[3], Vector3.zero, Quaternion.Euler(0, 0, 0));
					obj.name = planetPrefabs[3].name;
				}
			}
			
			// Load the ships
			else if( objTag == "Ship" ) {
				// Same first-match rule as planets, mapping Frigate, Fighter, Sniper and Shipyard
				// to shipPrefabs 0 through 3.
				if( objName.Contains("Frigate") ) {
					obj = (GameObject) Instantiate(shipPrefabs[0], Vector3.zero, Quaternion.Euler(0, 0, 0));
					obj.name = shipPrefabs[0].name;
				}
				else if ( objName.Contains("Fighter") ) {
					obj = (GameObject) Instantiate(shipPrefabs[1], Vector3.zero, Quaternion.Euler(0, 0, 0));
					obj.name = shipPrefabs[1].name;
				}
				else if ( objName.Contains("Sniper") ) {
					obj = (GameObject) Instantiate(shipPrefabs[2], Vector3.zero, Quaternion.Euler(0, 0, 0));
					obj.name = shipPrefabs[2].name;
				}
				else if ( objName.Contains("Shipyard") ) {
					obj = (GameObject) Instantiate(shipPrefabs[3], Vector3.zero, Quaternion.Euler(0, 0, 0));
					obj.name = shipPrefabs[3].name;
				}
			}
			
			else if( objTag == "Asteroid" ) {
				if( objName.Contains("Stony") ) {
					obj = (GameObject) Instantiate(asteroidPrefabs[0], Vector3.zero, Quaternion.Euler(0, 0, 0));
					obj.name = asteroidPrefabs[0].name;
				}
				else if( objName.Contains("Metallic") ) {
					obj = (GameObject) Instantiate(asteroidPrefabs[1], Vector3.zero, Quaternion.Euler(0, 0, 0));
					obj.name = asteroidPrefabs[1].name;
				}
				else {
					// Since we only have these two asteroid types, and the above
					// types didn't fit the 'tag', then it must be a generic asteroid
					obj = (GameObject) Instantiate(asteroidPrefabs[0], Vector3.zero, Quaternion.Euler(0, 0, 0));
					obj.name = asteroidPrefabs[0].name;
				}
			}
			
			// Now that the obj exists, fill out the data

			
			// Set the position
			float tempX = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"X", 100.0f);
			// The object is created at the origin and each axis is then overwritten; a missing
			// axis key defaults to 100, so an object with no saved position lands at (100, 100,
			// 100).
			Vector3 position = obj.transform.position;
			position.x = tempX;
			obj.transform.position = position;
				
			float tempY = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"Y", 100.0f);
			position = obj.transform.position;
			position.y = tempY;
			obj.transform.position = position;

			float tempZ = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"Z", 100.0f);
			position = obj.transform.position;
			position.z = tempZ;
			obj.transform.position = position;

			// Set the rotation
			float tempRX = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"RX", 0.0f);
			// The four saved quaternion components replace the instance's rotation one at a time;
			// missing keys default to 0, 0, 0, 1, the identity rotation.
			Quaternion rotation = obj.transform.rotation;
			rotation.x = tempRX;
			obj.transform.rotation = rotation;
				
			float tempRY = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"RY", 0.0f);
			rotation = obj.transform.rotation;
			rotation.y = tempRY;
			obj.transform.rotation = rotation;
				
			float tempRZ = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"RZ", 0.0f);
			rotation = obj.transform.rotation;
			rotation.z = tempRZ;
			obj.transform.rotation = rotation;
				
			float tempRW = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"RW", 1.0f);
			rotation = obj.transform.rotation;
			rotation.w = tempRW;
			obj.transform.rotation = rotation;
				
			// Set scale
			float tempSX = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"SX", 1.0f);
			// Missing scale keys default to 1, leaving that axis unscaled.
			Vector3 scale = obj.transform.localScale;
			scale.x = tempSX;
			obj.transform.localScale = scale;
				
			float tempSY = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"SY", 1.0f);
			scale = obj.transform.localScale;
			scale.y = tempSY;
			obj.transform.localScale = scale;
				
			float tempSZ = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"SZ", 1.0f);
			scale = obj.transform.localScale;
			scale.z = tempSZ;
			obj.transform.localScale = scale;
			
			// Set Res
			if( PlayerPrefs.HasKey("sObj"+i.ToString()+"Metal") && obj.GetComponent(typeof(Res)) ) {
				((Res)obj.GetComponent(typeof(Res))).metal = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"Metal" );
				((Res)obj.GetComponent(typeof(Res))).maxMetal = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"MaxMetal" );
			}
			// Each resource is restored only if Save wrote it and the new instance has a Res
			// component. The Max key is read without its own HasKey check because Save always
			// writes it together with the current value.
			if( PlayerPrefs.HasKey("sObj"+i.ToString()+"Hydrogen") && obj.GetComponent(typeof(Res)) ) {
				((Res)obj.GetComponent(typeof(Res))).hydrogen = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"Hydrogen" );
				((Res)obj.GetComponent(typeof(Res))).maxHydrogen = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"MaxHydrogen" );
			}
			
			// Set Health
			if( PlayerPrefs.HasKey("sObj"+i.ToString()+"CHealth") && obj.GetComponent(typeof(Health)) ) {
				((Health)obj.GetComponent(typeof(Health))).curHealth = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"CHealth" );
				((Health)obj.GetComponent(typeof(Health))).maxHealth = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"MHealth" );
			}
			else if( PlayerPrefs.HasKey("sObj"+i.ToString()+"MicroCHealth") && obj.GetComponent(typeof(MicroHealth)) ) {
				((MicroHealth)obj.GetComponent(typeof(MicroHealth))).curHealth = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"MicroCHealth" );
				((MicroHealth)obj.GetComponent(typeof(MicroHealth))).maxHealth = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"MicroMHealth" );
			}
			
			// Set Mass
			if( PlayerPrefs.HasKey("sObj"+i.ToString()+"Mass") && obj.rigidbody )
				obj.rigidbody.mass = PlayerPrefs.GetFloat( "sObj"+i.ToString()+"Mass" );
			
			// Empires are not recreated: the stored name is compared by substring against objects
			// tagged Empire, and each match is assigned in turn, so the last matching empire in
			// the array wins.
			if( !string.IsNullOrEmpty( PlayerPrefs.GetString("sEmpire"+i.ToString(), "Unaligned") ) ) {
				string objEmpire = PlayerPrefs.GetString("sEmpire" + i.ToString(), string.Empty);
				GameObject[] empires = GameObject.FindGameObjectsWithTag("Empire");
				for(int j = 0; j < empires.Length; j++) {
					if( empires[j].name.Contains(objEmpire) ) {
						// Ship-tagged objects carrying a Planet component also get their
						// ManufactureShips empire set, keeping both components on the same empire
						// Transform.
						if( objTag == "Ship" ) {
							if( obj.GetComponent(typeof(Planet)) ) {
								((Planet)obj.GetComponent(typeof(Planet))).empire = empires[j].transform;
								((ManufactureShips)obj.GetComponent(typeof(ManufactureShips))).empire = empires[j].transform;
							}
							else if( obj.GetComponent(typeof(SpaceVehicle)) )
								((SpaceVehicle)obj.GetComponent(typeof(SpaceVehicle))).empire = empires[j].transform;
						}
						// Planet-tagged objects are assumed to carry a Planet component on their
						// loaded prefab.
						if( objTag == "Planet" )
							((Planet)obj.GetComponent(typeof(Planet))).empire = empires[j].transform;
					}	
				}
			}
		}
	}
}
