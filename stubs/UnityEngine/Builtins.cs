// Stand-ins for the UnityScript and Boo runtime helpers the scripts call: parseInt and shell.
using System.Diagnostics;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		// Reads the leading integer of a string, as UnityScript's parseInt does; 0 when there is none.
		public static int parseInt(string value)
		{
			string s = (value ?? "").Trim();
			int end = s.StartsWith("-") ? 1 : 0;
			while (end < s.Length && char.IsDigit(s[end])) end++;
			return int.TryParse(s.Substring(0, end), out int n) ? n : 0;
		}
	}
}

namespace Boo.Lang
{
	public static class Builtins
	{
		// Runs a program with its arguments and returns what it printed.
		public static string shell(string command, string arguments)
		{
			UnityEngine.Debug.Log("Shell " + command + " " + arguments);
			ProcessStartInfo info = new ProcessStartInfo(command, arguments) { RedirectStandardOutput = true, UseShellExecute = false };
			using (Process process = Process.Start(info))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}
	}
}
