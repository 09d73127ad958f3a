// Plain stand-in for FingerGestures (an input device): the host raises the swipes it is handed.
using UnityEngine;

public static class FingerGestures
{
	public enum SwipeDirection { Right = 1, Left = 2, Up = 4, Down = 8 }
	public delegate void SwipeEventHandler(Vector2 startPos, SwipeDirection direction, float velocity);
	public static event SwipeEventHandler OnSwipe;
	static FingerGestures() { Host.OnReset(() => OnSwipe = null); }

	internal static void RaiseSwipe(SwipeDirection direction)
	{
		if (OnSwipe != null) OnSwipe(Vector2.zero, direction, 1000f);
	}
}
