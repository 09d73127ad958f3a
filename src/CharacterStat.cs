/*
 * Stores a character's upgrade levels as floats and derives gameplay values from them linearly, so
 * hpLevel 2 gives Hp 0.5 + 2 × 7 = 14.5. AddStat and SetStat add or copy all nine levels, while
 * AddAttribute and GetAttribute reach one level by its field name through reflection.
 */
using UnityEngine;

[System.Serializable]
public class CharacterStat {
	public float hpLevel;
	public float mpLevel;
	public float damageLevel;
	public float skillLevel;
	public float mpOrbLevel;
	public float hpOrbLevel;
	public float coinLevel;
	public float speedLevel;
	public float characterLevel = 1;

	public float Hp 			{ get { return 0.5f + 	hpLevel 	* 7;}}
	public float HpOrb 			{ get { return 			hpOrbLevel 	* 1;}}	
	public float Mp 			{ get { return 10 + 	mpLevel 	* 10;}}	
	public float MpOrb 			{ get { return 			mpOrbLevel 	* 2;}}	
	/// <summary>
	/// Each speed level adds 0.3 to a base of 3; speedLevel 5 gives 4.5.
	/// </summary>
	public float Speed 			{ get { return 3 + 		3 * speedLevel * 0.1f;}}	

	public float PunchDamage 	{ get { return 			damageLevel * 1;}}
	public float KickDamage 	{ get { return 			damageLevel * 1.8f;}}
	public float UpperCutDamage { get { return 			damageLevel * 2;}}

	/// <summary>
	/// coinLevel 2 gives 0.6 and skillLevel 2 gives 0.3.
	/// </summary>
	public float CoinMultiply 	{ get { return 			coinLevel 	* 0.3f;}}
	public float SkillDamageMultiply 	{ get { return 	skillLevel 	* 0.15f;}}

	public void AddStat(CharacterStat addStat) {
		characterLevel	+= addStat.characterLevel;
		hpLevel 		+= addStat.hpLevel;
		hpOrbLevel 		+= addStat.hpOrbLevel;
		mpLevel 		+= addStat.mpLevel;
		mpOrbLevel 		+= addStat.mpOrbLevel;
		speedLevel 		+= addStat.speedLevel;
		damageLevel 	+= addStat.damageLevel;
		coinLevel 		+= addStat.coinLevel;
		skillLevel 		+= addStat.skillLevel;
	}

	public void SetStat(CharacterStat stat) {
		characterLevel	=	stat.characterLevel;
		hpLevel			=	stat.hpLevel;
		hpOrbLevel		=	stat.hpOrbLevel;
		mpLevel			=	stat.mpLevel;
		mpOrbLevel		=	stat.mpOrbLevel;
		speedLevel		=	stat.speedLevel;
		damageLevel		=	stat.damageLevel;
		coinLevel		=	stat.coinLevel;
		skillLevel		=	stat.skillLevel;
	}

	/// <summary>
	/// Raises the named float field by one only when the result stays at or below
	/// maxAttributeValue: hpLevel 4 with maximum 5 becomes 5 and returns true, and the next call
	/// returns false.
	/// </summary>
	public bool AddAttribute(string attName, float maxAttributeValue) {
		System.Object attObj = this.GetType().GetField(attName).GetValue(this);
		if(attObj == null) {
			Debug.LogError("ERROR:: no attribute name in characterStat: " + attName);
			return false;
		}
		else {
			float att = (float)attObj;
			if(att + 1 > maxAttributeValue) {
				return false;
			}
			this.GetType().GetField(attName).SetValue(this, att + 1);
		}
		return true;
	}

	/// <summary>
	/// Null when no public field has that name.
	/// </summary>
	public System.Object GetAttribute(string attName) {
		System.Reflection.FieldInfo field = this.GetType().GetField(attName);
		return field != null ? field.GetValue(this) : null;
	}

}
