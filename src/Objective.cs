/// <summary>
/// Task kinds explore, mine, gohome and attack, plus none for no task.
/// </summary>
public enum Objective{
	explore,
	mine,
	gohome,
	attack,
	none
}
