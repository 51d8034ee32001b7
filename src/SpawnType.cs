/// <summary>
/// Spawn kinds Main, Star and Planet, numbered 0 to 2.
/// </summary>
public enum SpawnType{
	Main,
	Star,
	Planet
}
