/*
 * Holds one extra CharacterStat as an inspector field and has no behaviour of its own.
 */
using UnityEngine;

public class CharacterAdditionalStat : MonoBehaviour {
	public CharacterStat addStat;	
}
