using UnityEngine;

public class BaseSkill : MonoBehaviour {

	/* design notes:
	 * Damage* use for normal damage throughout the skill
	 * UseMp* use for utilizing mana used for the skill
	 * Cooldown can be use for skill or extra*/
	
	[HideInInspector]
	public PlayerControl myControl;
	
	public float baseDamage = 1f;
	
	/// <summary>
	/// Base plus base times the multiplier, e.g. 10 with a 0.5 multiplier gives 15; needs myControl
	/// set first.
	/// </summary>
	public float Damage{
		get{ return baseDamage+baseDamage*myControl.charStat.SkillDamageMultiply; }
	}
	
	public float cooldown = 1f;
	public float useMp = 5;
}
