/*
 * Pulses the IsLevelUp animator bool: it is set true and then false one frame later, so it acts as
 * a one-shot trigger.
 */
using UnityEngine;
using System.Collections;

public class ShowUltraControl : MonoBehaviour {
	
	public Animator animator;
	
	public void LevelUpAct()
	{
		this.animator.SetBool("IsLevelUp", true);
		StartCoroutine(this.ToggleBool("IsLevelUp", false));
	}
	
	IEnumerator ToggleBool(string name, bool e)
	{
		yield return null;
		this.animator.SetBool(name, e);
	}
}
