// Stand-in for the gamepad InputManager script: reads gamepad buttons and axes through Input, by name
// (pad 1 is the first gamepad: "A", "DPU", "LX", ...; pad N > 1 adds the number: "A2").
using UnityEngine;

public static class InputManager
{
	static string Name(string name, int pad) { return pad > 1 ? name + pad : name; }

	public static bool GetButton(string name, int pad)
	{
		bool pressed = Input.GetButton(Name(name, pad));
		if (pressed) Input.padUsed = true;
		return pressed;
	}

	public static float GetAxis(string name, int pad)
	{
		float value = Input.GetAxis(Name(name, pad));
		if (value != 0) Input.padUsed = true;
		return value;
	}

	// Whether a gamepad is there: one has been used.
	public static bool SetPad() { return Input.padUsed; }
}
