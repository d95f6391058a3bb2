// Stand-in for Control Freak's CFInput: the touch-and-keyboard input class, handing on to Unity's Input.
using UnityEngine;

public static class CFInput
{
	public static bool GetKey(KeyCode key) => Input.GetKey(key);
	public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
	public static float GetAxis(string axis) => Input.GetAxis(axis);
	public static bool GetMouseButton(int button) => Input.GetMouseButton(button);
	public static bool GetMouseButtonDown(int button) => Input.GetMouseButtonDown(button);
}
