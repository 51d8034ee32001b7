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
