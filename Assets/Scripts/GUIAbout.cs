using UnityEngine;

[System.Serializable]
public class GUIAbout
{
	public static AppStore appStore = AppStore.Free;
	public static bool unlocked = false;
	public static bool unibill = false;
	public static int koins = 0;
	public static bool coincharged = false;
	public static string expiration = string.Empty;

	// The licence server: subscription check, pay-per-play coins check, pay-per-play charge, machine check.
	public static string thesaddress = "http://www.quabetix.example/Blast/subscription.php";
	public static string thepaddress = "http://www.quabetix.example/Blast/payperplay.php";
	public static string theppaddress = "http://www.quabetix.example/Blast/payperplaycharge.php";
	public static string themaddress = "http://www.quabetix.example/Blast/machine.php";

	// The code the game expects for an e-mail and a product key.
	public static string generatePassword(string email, string key)
	{
		// The e-mail is trimmed and lower-cased, so its case and spacing don't change the code.
		// The hash must have at least 20 characters, or Substring throws. It is grouped 5-5-5-5.
		string hash = Md5.Md5Sum(email.Trim().ToLower() + "/" + key + "/" + PlayIntroSound.gameNameKEY).ToUpper();
		return hash.Substring(0, 5) + "-" + hash.Substring(5, 5) + "-" + hash.Substring(10, 5) + "-" + hash.Substring(15, 5);
	}
}
