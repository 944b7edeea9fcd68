// Stand-in for the FingerGestures plug-in: the finger-down event, raised by the host's touch input.
using UnityEngine;

public static class FingerGestures
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);

	public static event FingerDownEventHandler OnFingerDown;

	public static void raise_finger_down(int finger_index, Vector2 position)
	{
		if (OnFingerDown != null) OnFingerDown(finger_index, position);
	}
}
