using UnityEngine;

/// <summary>
/// Sits with the Animator on the character's model and hands each frame's root motion to the
/// PlayerControl above it.
/// </summary>
public class BaseOnAnimateMove : MonoBehaviour
{
	PlayerControl playerControl;

	void Awake()
	{
		for(Transform t = transform; t != null && playerControl == null; t = t.parent)
		{
			playerControl = t.GetComponent<PlayerControl>();
		}
	}

	void OnAnimatorMove()
	{
		playerControl.OnAnimatorMoveRoot();
	}
}
