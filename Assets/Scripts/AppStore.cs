// Where this build is sold: values 1..5 are the app-store builds (PlayIntroSound.Awake), TresDm and Unlocked come after.
public enum AppStore
{
	/// <summary>
	/// Zero, so an AppStore field left unassigned reads as Free.
	/// </summary>
	Free = 0,
	TresDm = 6,
	Unlocked = 7
}
