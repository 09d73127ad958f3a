/// <summary>
/// Target choices FIRST, CLOSET and FAR; SkillPrefabs sets CLOSET.
/// </summary>
public enum LookAtFlag
{
	FIRST, CLOSET, FAR
}
