/*
 * Feeds an Index integer to all child Animators from mouse clicks: left click sends one past the
 * last index, right click sends -1, and the first animator re-entering Base Layer.Idle1 resets it
 * to 0.
 */
using UnityEngine;

public class AnimationPlayList : MonoBehaviour
{
	int index = 0;
	int lastIndex = 0;
	Animator[] list_animator;
	AnimatorStateInfo curState;
	// Use this for initialization
	void Start ()
	{
		list_animator = GetComponentsInChildren<Animator> ();
		curState = list_animator [0].GetCurrentAnimatorStateInfo (0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool changeState = false;
		if (curState.nameHash != list_animator [0].GetCurrentAnimatorStateInfo (0).nameHash) {
			changeState = true;
			curState = list_animator [0].GetCurrentAnimatorStateInfo (0);
		}

		if (Input.GetMouseButtonDown (0)) {
			index = lastIndex + 1;
			lastIndex = index;
		} else if (Input.GetMouseButtonDown (1)) {
			// Keeping the current index lets a later left click continue from it after the -1.
			lastIndex = index;
			index = -1;
		}


		foreach (Animator ani in list_animator) {
			ani.SetInteger ("Index", index);
		}
		if(list_animator[0].GetCurrentAnimatorStateInfo (0).IsName("Base Layer.Idle1"))
		{
			if(changeState)
			index = 0;
		}
	}
}
