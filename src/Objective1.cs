/// <summary>
/// The same four task kinds as Objective, without a none member.
/// </summary>
public enum Objective1{
	explore,
	mine,
	gohome,
	attack
}
