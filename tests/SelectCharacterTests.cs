/*
 * Drives the character select level through its inputs and checks where the camera comes to rest,
 * then that a pick carries the focused character into gameplay. The second case loads the level
 * with no connection and expects the begin scene.
 */
using UnityEngine;
using Xunit;

public class SelectCharacterTests : TestScene
{
	/// <summary>
	/// The camera's x tells which character has the focus: the three stops are at 0, 3 and 6.
	/// </summary>
	static float CameraX() { return Camera.main.transform.position.x; }

	[Fact]
	public void ButtonsAndSwipesFocusTheCharactersAndAPickPlaysItsSpecialThenLoadsGameplayWithIt()
	{
		StartTitle();
		Application.LoadLevel("3_SelectCharacter");
		Host.Run(0.5f);
		Assert.Equal(0f, CameraX(), 2);

		Host.PressButton("Fire1");
		Host.Run(0.5f);
		Assert.Equal(3f, CameraX(), 2);
		Host.Swipe(FingerGestures.SwipeDirection.Left);
		Host.Run(0.5f);
		Assert.Equal(6f, CameraX(), 2);
		Host.Swipe(FingerGestures.SwipeDirection.Right);
		Host.PressButton("Fire2");
		Host.Run(0.5f);
		Assert.Equal(0f, CameraX(), 2);
		// From the first stop, a right swipe wraps round to the last one at 6.
		Host.Swipe(FingerGestures.SwipeDirection.Right);
		Host.Run(0.5f);
		Assert.Equal(6f, CameraX(), 2);

		Host.PressButton("Fire3");
		Host.Frame();
		Assert.True(Find("ACE").GetComponent<PlayerControl>().animator.GetBool("IsSpecial"));
		Host.PressButton("Fire1");
		// The select level is still loaded at 3.9 s and gameplay is loaded by 4.1 s, so the pick
		// takes about four seconds.
		Host.Run(3.9f);
		Assert.Equal("3_SelectCharacter", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("4_Gameplay", Application.loadedLevelName);
		Assert.Equal("ACE", PhotonNetwork.player.customProperties["Character"]);
		Assert.Equal("ACE(Clone)", GameManager.localPlayer.name);
	}

	[Fact]
	public void WithoutAConnectionTheSceneGoesBackToTheBeginScene()
	{
		Scenes.Register();
		Application.LoadLevel("3_SelectCharacter");
		Assert.Equal("1_BeginScene", Application.loadedLevelName);
	}
}
