using UnityEngine;

public partial class MenuManager
{
/// <summary>
/// Which in-game panel is open; None means no panel.
/// </summary>
public enum SelectedMenu{
None,
PauseMenu,
SpawnMenu,
TimeLord,
TargetInfo,
Empire
}

	/// <summary>
	/// Stops time and frees the cursor for the open menu.
	/// </summary>
	public virtual void Pause () {
		paused = true;
		Time.timeScale = 0;
		Screen.showCursor = true;
		Screen.lockCursor = false;
	}

	/// <summary>
	/// Closes every menu and brings back the time scale chosen in the time controls.
	/// </summary>
	public virtual void Unpause () {
		paused = false;
		selectedMenu = SelectedMenu.None;
		Time.timeScale = timeScale;
		Screen.showCursor = false;
		Screen.lockCursor = true;
	}
}
