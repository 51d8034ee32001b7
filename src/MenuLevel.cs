/// <summary>
/// Menu screens; Spawn is fixed at 3, so later members count up from 4.
/// </summary>
public enum MenuLevel{
None,
MainPause,
Spawn = 3,
Options,
Graphic,
Audio,
Mouse,
TimeLord,
Rename
}
