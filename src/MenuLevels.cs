/// <summary>
/// Menu screens, numbered 0 to 4 in declaration order.
/// </summary>
public enum MenuLevels{
MainMenu,
LevelSelect,
Credits,
Rename,
Multiplayer
}
