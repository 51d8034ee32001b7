/*
 * On waking in the Multiplayer level, switches off whichever of Consume, Gravity,
 * ManufactureShips, BlackholeCollapse, AsteroidToPlanet and Nebula are present on this object.
 * Setup(true) turns the same ones back on, and missing components are skipped.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalObjSetup : MonoBehaviour
{
	public LocalObjSetup() {
	}
	
	virtual public void Awake() {
		// Running in Awake disables them before any of their Start or Update calls.
		if ( Application.loadedLevelName == "Multiplayer" ) { Setup(false); }
	}

	virtual public void Setup(bool @bool) {
		if ( ((Consume)transform.GetComponent(typeof(Consume))) ) { ((Consume)transform.GetComponent(typeof(Consume))).enabled = @bool; }
		if ( ((Gravity)transform.GetComponent(typeof(Gravity))) ) { ((Gravity)transform.GetComponent(typeof(Gravity))).enabled = @bool; }
		if ( ((ManufactureShips)transform.GetComponent(typeof(ManufactureShips))) ) { ((ManufactureShips)transform.GetComponent(typeof(ManufactureShips))).enabled = @bool; }
		if ( ((BlackholeCollapse)transform.GetComponent(typeof(BlackholeCollapse))) ) { ((BlackholeCollapse)transform.GetComponent(typeof(BlackholeCollapse))).enabled = @bool; }
		if ( ((AsteroidToPlanet)transform.GetComponent(typeof(AsteroidToPlanet))) ) { ((AsteroidToPlanet)transform.GetComponent(typeof(AsteroidToPlanet))).enabled = @bool; }
		if ( ((Nebula)transform.GetComponent(typeof(Nebula))) ) { ((Nebula)transform.GetComponent(typeof(Nebula))).enabled = @bool; }
	}
	
	public void Main() {
	}
}
