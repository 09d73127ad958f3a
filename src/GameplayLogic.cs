using UnityEngine;

/// <summary>
/// The gameplay level's flow; the object that holds it is the one the game's messages go to.
/// </summary>
public class GameplayLogic : MonoBehaviour
{
	public static GameObject gamePlayObject;
	public static bool isGamePlaying = false;
	public static bool gameStart = false;
}
