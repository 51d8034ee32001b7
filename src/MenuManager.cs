/*
 * Reads menu input each frame and keeps one open menu in selectedMenu. It shows or hides the menu
 * components under the main camera by broadcasting a message with a show flag. Pressing a menu's
 * input while unpaused selects that menu and calls Pause. Pressing it again while that menu is
 * selected sets None and calls Unpause. Pressing another menu's input while paused switches the
 * selection without pausing again. The inputs are checked as one else-if chain, TimeLord first, so
 * at most one menu input is handled per frame.
 */
using UnityEngine;

[System.Serializable]

public partial class MenuManager : MonoBehaviour {
	/// <summary>
	/// Sent as the show flag in each menu broadcast, so the value it holds after Pause or Unpause
	/// decides whether a menu appears.
	/// </summary>
	public bool paused = false;
	public PauseMenu pauseMenu;
	public float timeScale = 1;
	/// <summary>
	/// The menu that currently owns the pause; None means no menu is selected.
	/// </summary>
	public SelectedMenu selectedMenu;

	public virtual void Start () {
		// Starting at None makes the first Update send hide messages to the main pause, target and
		// empire menus.
		selectedMenu = MenuManager.SelectedMenu.None;
	}

	public virtual void Update () {
		//if nothing is open, close everything
		if (selectedMenu == MenuManager.SelectedMenu.None) {
			// Repeats every frame while nothing is selected, so these three menus stay hidden;
			// DontRequireReceiver lets a broadcast pass when no component handles it.
			Camera.main.BroadcastMessage("MainPause", false, SendMessageOptions.DontRequireReceiver);
			Camera.main.BroadcastMessage("TargetDisplay", false, SendMessageOptions.DontRequireReceiver);
			Camera.main.BroadcastMessage("EmpireMenu", false, SendMessageOptions.DontRequireReceiver);
		}
		
		//Time Lord Menu
		if (Input.GetButtonDown("TimeLord")) {
			// In the level named Multiplayer, an unpaused press falls to the else branch, changes
			// no state and only resends TimeLord with false.
			if (paused == false && Application.loadedLevelName != "Multiplayer") {
				selectedMenu = MenuManager.SelectedMenu.TimeLord;
				Pause();
				Camera.main.BroadcastMessage("TimeLord", paused, SendMessageOptions.DontRequireReceiver);
			} else {
				if (selectedMenu == MenuManager.SelectedMenu.TimeLord) {
					selectedMenu = MenuManager.SelectedMenu.None;
					Unpause();
				} else if (Application.loadedLevelName != "Multiplayer") {
					selectedMenu = MenuManager.SelectedMenu.TimeLord;
					// When switching while paused, the pause is kept, and only the target and
					// empire menus are told to hide.
					Camera.main.BroadcastMessage("TargetDisplay", false, SendMessageOptions.DontRequireReceiver);
					Camera.main.BroadcastMessage("EmpireMenu", false, SendMessageOptions.DontRequireReceiver);
				}
				// Sent after the state change so the menu shows or hides to match paused: false
				// after Unpause, still true after a switch. A refused switch leaves the open menu.
				if (!paused || selectedMenu == MenuManager.SelectedMenu.TimeLord)
					Camera.main.BroadcastMessage("TimeLord", paused, SendMessageOptions.DontRequireReceiver);
			}
			
		//Pause Menu
		} else if (Input.GetKeyDown(KeyCode.Tab) && paused == false) {
			// Tab is read as a raw key rather than a named input button, unlike the other menus.
			selectedMenu = MenuManager.SelectedMenu.PauseMenu;
			Pause();
			Camera.main.BroadcastMessage("MainPause", paused, SendMessageOptions.DontRequireReceiver);
		} else if (Input.GetKeyDown(KeyCode.Tab) && paused == true) {
			if (selectedMenu == MenuManager.SelectedMenu.PauseMenu) {
				selectedMenu = MenuManager.SelectedMenu.None;
				// paused is cleared before Unpause runs, so the MainPause broadcast below sends
				// whatever paused holds after Unpause returns.
				paused = false;
				Unpause();
			} else {
				selectedMenu = MenuManager.SelectedMenu.PauseMenu;
				Camera.main.BroadcastMessage("TargetDisplay", false, SendMessageOptions.DontRequireReceiver);
				Camera.main.BroadcastMessage("EmpireMenu", false, SendMessageOptions.DontRequireReceiver);
			}
			// Runs in both cases: after a close it sends the unpaused value, and after a switch it
			// sends the still-paused value.
			Camera.main.BroadcastMessage("MainPause", paused, SendMessageOptions.DontRequireReceiver);
		
		//Spawn Menu
		} else if (Input.GetButtonDown("Spawn") && paused == false ) {
			selectedMenu = MenuManager.SelectedMenu.SpawnMenu;
			Pause();
			Camera.main.BroadcastMessage("Spawn", paused, SendMessageOptions.DontRequireReceiver);
		} else if (Input.GetButtonDown("Spawn") && paused == true) {
			if (selectedMenu == MenuManager.SelectedMenu.SpawnMenu) {
				selectedMenu = MenuManager.SelectedMenu.None;
				paused = false;
				Unpause();
			} else {
				selectedMenu = MenuManager.SelectedMenu.SpawnMenu;
				Camera.main.BroadcastMessage("TargetDisplay", false, SendMessageOptions.DontRequireReceiver);
				Camera.main.BroadcastMessage("EmpireMenu", false, SendMessageOptions.DontRequireReceiver);
			}
			Camera.main.BroadcastMessage("Spawn", paused, SendMessageOptions.DontRequireReceiver);
		
		//Target Info
		} else if (Input.GetButtonDown("TargetInfo") && paused == false) {
			// Opens only when the TargetInfoDisplay on the main camera has a target; with no
			// target, the press changes nothing.
			if (((TargetInfoDisplay)Camera.main.GetComponent(typeof(TargetInfoDisplay))).target != null) {
				selectedMenu = MenuManager.SelectedMenu.TargetInfo;
				Pause();
				Camera.main.BroadcastMessage("TargetDisplay", paused, SendMessageOptions.DontRequireReceiver);
			}
		} else if (Input.GetButtonDown("TargetInfo") && paused == true) {
			// Once paused, the target check is skipped, so switching to TargetInfo happens even
			// without a target.
			if (selectedMenu == MenuManager.SelectedMenu.TargetInfo) {
				selectedMenu = MenuManager.SelectedMenu.None;
				Unpause();
			} else {
				selectedMenu = MenuManager.SelectedMenu.TargetInfo;
				// Switching to TargetInfo hides the main pause and empire menus; the spawn and
				// TimeLord menus get no message here.
				Camera.main.BroadcastMessage("MainPause", false, SendMessageOptions.DontRequireReceiver);
				Camera.main.BroadcastMessage("EmpireMenu", false, SendMessageOptions.DontRequireReceiver);
			}
			Camera.main.BroadcastMessage("TargetDisplay", paused, SendMessageOptions.DontRequireReceiver);
			
		//Empire Info
		} else if (Input.GetButtonDown("Empire") && paused == false) {
			selectedMenu = MenuManager.SelectedMenu.Empire;
			Pause();
			Camera.main.BroadcastMessage("EmpireMenu", paused, SendMessageOptions.DontRequireReceiver);
		} else if (Input.GetButtonDown("Empire") && paused == true) {
			if (selectedMenu == MenuManager.SelectedMenu.Empire) {
				selectedMenu = MenuManager.SelectedMenu.None;
				Unpause();
			} else {
				selectedMenu = MenuManager.SelectedMenu.Empire;
				// Switching to Empire hides the main pause and target menus before the EmpireMenu
				// broadcast below.
				Camera.main.BroadcastMessage("MainPause", false, SendMessageOptions.DontRequireReceiver);
				Camera.main.BroadcastMessage("TargetDisplay", false, SendMessageOptions.DontRequireReceiver);
			}
			Camera.main.BroadcastMessage("EmpireMenu", paused, SendMessageOptions.DontRequireReceiver);

		}
	}
}
