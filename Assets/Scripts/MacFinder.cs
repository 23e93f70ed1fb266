using System.Collections.Generic;
using System.Net.NetworkInformation;

public class MacFinder
{
	// The physical addresses of this machine's network interfaces, uppercase hex.
	public static string[] GetMacAddress()
	{
		List<string> addresses = new List<string>();
		// Every interface is listed, so an interface with no hardware address gives an empty
		// entry.
		foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
			addresses.Add(nic.GetPhysicalAddress().ToString());
		return addresses.ToArray();
	}
}
