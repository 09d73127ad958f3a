using UnityEngine;

/// <summary>
/// The local player of the running game; the gameplay level sets it when it spawns the player.
/// </summary>
public class GameManager
{
	public static Transform localPlayer;
}
