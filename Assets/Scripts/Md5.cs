using System.Security.Cryptography;
using System.Text;

public class Md5
{
	// MD5 of the UTF-8 bytes of a string, as lowercase hex.
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hashBytes = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		StringBuilder hashString = new StringBuilder();
		foreach (byte b in hashBytes)
			hashString.Append(b.ToString("x2"));
		return hashString.ToString();
	}
}
