/*
 * Plays each character's specials in a one-on-one on the gameplay level and checks their effects:
 * damage from full HP, armor on the caster, positions, and the states and flags set on the
 * animators. Cast sets up the fight and records the caster, target, starting HP and expected
 * damage that each case compares against. Cue steps the animation to the skill's cue points. The
 * last case builds a three-object scene by hand to check how SearchTarget chains.
 */
using UnityEngine;
using Xunit;

// Each skill is some fighter's special: the controller plays the special's state, its SpecialFx spawns
// the skill at the first cue, and the skill finds its targets at its cues and deals its damage. The
// opponent stands where the skill should reach it.
public class SkillTests : TestScene
{
	/// <summary>
	/// These are set by each Cast, so a case that casts twice compares against the latest fight.
	/// </summary>
	PlayerControl caster, target;
	float fullHp, damage;

	// The local player (or, with enemyCasts, the first wave's BALTON or ELECKING) casts its special.
	void Cast(string character, int special, Vector3 enemyAt, int enemyIndex = -1)
	{
		PlayerControl enemy;
		// An index of -1 still places enemy 0, but then the player casts and that enemy is the one
		// hit.
		PlayerControl player = Duel(enemyAt, out enemy, character, Mathf.Max(enemyIndex, 0));
		caster = enemyIndex < 0 ? player : enemy;
		target = enemyIndex < 0 ? enemy : player;
		fullHp = target.Hp;
		BaseSkill skill = caster.list_specialFx[special].fxObject.GetComponent<BaseSkill>();
		// The expected hit is the base damage raised by the caster's multiplier, for example 10 +
		// 10 × 0.5 = 15.
		damage = skill.baseDamage + skill.baseDamage * caster.charStat.SkillDamageMultiply;
		caster.DoSpecial(special);
		Cue(caster, 1f);
		// By the first cue the skill has been spawned and points back at its caster.
		Assert.Same(caster, caster.list_specialFx[special].instance.GetComponent<BaseSkill>().myControl);
	}

	[Fact]
	public void ExplosionArmorsTheCasterAndHitsThoseWithinItsRadius()
	{
		Cast("EVBELIO", 0, new Vector3(0, 0, 2.5f));
		// The caster holds 3 armor while the explosion charges and loses it once the explosion
		// goes off.
		Assert.Equal(3, caster.armor.armorValue);
		Cue(caster, 2f);
		Assert.Equal(fullHp - damage, target.Hp, 4);
		Assert.Equal(0, caster.armor.armorValue);

		// An enemy at 3.5 is beyond the radius and takes nothing; the one at 2.5 was within it.
		Cast("EVBELIO", 0, new Vector3(0, 0, 3.5f));
		Cue(caster, 2f);
		Assert.Equal(fullHp, target.Hp);
	}

	[Fact]
	public void GuillotineThrowsAProjectileAtEachOfItsCuesThatPopsWhomItHits()
	{
		Cast("SEVEN", 0, new Vector3(1, 0, 3));
		Host.Run(0.3f);
		Assert.Equal(fullHp - damage, target.Hp, 4);
		Assert.True(In(target, "BeHit.Poped"));
		Cue(caster, 2f);
		// The second cue throws a second projectile.
		Assert.Equal(2, Object.FindObjectsOfType<GuilotineProjectile>().Length);
	}

	[Fact]
	public void BeamsHitTheFirstPlayerAlongThemAtTheirInterval()
	{
		Cast("ACE", 0, new Vector3(0, 0, 4));
		Host.Run(0.5f);
		// Half a second of beam hits at least twice; the extra 0.01 allows for rounding.
		Assert.True(target.Hp <= fullHp - 2 * damage + 0.01f);

		Cast("EVBELIO", 1, new Vector3(3, 0, 0));
		Host.Run(0.3f);
		// The beam turns the caster to face the target along the x axis.
		Assert.Equal(1f, caster.myTransform.forward.x, 2);
		Assert.True(target.Hp < fullHp);

		Cast("ACE", 1, new Vector3(0, 0, 4));
		// The hit effect stops 1.5 short of the target: 4 - 1.5 = 2.5.
		Assert.Equal(4f - 1.5f, caster.list_specialFx[1].instance.transform.Find("BeamHit").localPosition.z, 1);
		Host.Run(0.3f);
		Assert.True(target.Hp < fullHp);

		Cast("ACE", 1, new Vector3(0, 0, 12));
		Host.Run(0.3f);
		Assert.Equal(fullHp, target.Hp);
		GameObject beamHit = caster.list_specialFx[1].instance.transform.Find("BeamHit").gameObject;
		// At 12 the beam does not reach, and its hit effect stays hidden until the target steps
		// back in at 4.
		Assert.False(beamHit.activeSelf);
		target.myTransform.position = new Vector3(0, 0, 4);
		Host.Run(0.3f);
		Assert.True(beamHit.activeSelf);
		Assert.True(target.Hp < fullHp);
	}

	[Fact]
	public void BeamCastFiresBulletsThatReportTheirHits()
	{
		Cast("ACE", 2, new Vector3(-3, 0, 0));
		Host.Run(1.5f);
		// Three bullets land in 1.5 s.
		Assert.Equal(fullHp - 3 * damage, target.Hp, 4);
	}

	[Fact]
	public void CrossHoversOverTheEnemyFallsAtItsCueAndPinsIt()
	{
		Cast("EVBELIO", 2, new Vector3(0, 0, 3));
		// The cross starts 5 above the ground.
		Assert.Equal(5f, caster.list_specialFx[2].instance.transform.position.y, 2);
		Cue(caster, 2f);
		Host.Run(0.8f);
		Assert.True(In(target, "Base Layer.CrossCatched"));
		Host.Run(2.5f);
		Assert.False(target.animator.GetBool("IsCrossCatch"));
	}

	[Fact]
	public void EyeSluggerTakesOffThenHomesOnTheNearestEnemy()
	{
		Cast("SEVEN", 1, new Vector3(3, 0, 0));
		Host.Frame();
		// The hand is hidden while the slugger flies and shows again once it is back.
		Assert.False(caster.transform.Find("Hand").gameObject.activeSelf);
		Host.Run(2f);
		Assert.Equal(fullHp - damage, target.Hp, 4);
		Host.Run(1.2f);
		Assert.True(caster.transform.Find("Hand").gameObject.activeSelf);
	}

	[Fact]
	public void FatherCatchGrabsTheNearestThenThrowsIt()
	{
		// Here enemy 0 casts its first special on the player, 1.5 away.
		Cast("EVBELIO", 0, new Vector3(0, 0, 1.5f), 0);
		Host.Frame();
		Assert.True(In(target, "Base Layer.FatherCatched"));
		Assert.True(caster.animator.GetBool("IsFatherCatchSuccess"));
		Cue(caster, 2f);
		Assert.False(target.animator.GetBool("IsCatchedByFather"));
		Vector3 thrown = target.rigidbody.velocity;
		// The throw sends the target off at 6 along the caster's facing, and it lands at ground
		// level within 2 s.
		Assert.Equal(6f, Vector3.Dot(thrown, caster.myTransform.forward), 1);
		Host.Run(2f);
		Assert.Equal(0f, target.myTransform.position.y, 2);
	}

	[Fact]
	public void ChargeRunsTheCasterAtTheEnemyAndHitsEachItMeetsOnce()
	{
		Cast("SEVEN", 2, new Vector3(-4, 0, 0));
		Host.Run(2.5f);
		Assert.True(caster.myTransform.position.x < -1f);
		Assert.Equal(fullHp - damage, target.Hp, 4);
		Host.Run(1f);
		// A second later HP has not changed, so the charge hits the target only once.
		Assert.Equal(fullHp - damage, target.Hp, 4);
	}

	[Fact]
	public void LightningBallAndFireBallExplodeOnTheFirstTheyTouchAndHitAroundThem()
	{
		Cast("SEVEN", 3, new Vector3(0, 0, 2));
		Host.Run(1f);
		Assert.Equal(fullHp - damage, target.Hp, 4);
		Assert.True(In(target, "BeHit.Down"));

		Cast("ACE", 3, new Vector3(0, 0, 2));
		Host.Frame();
		// The fireball gives the caster 2 armor while it charges. The second cue does no damage
		// yet; after the third the target is hit and the armor is gone.
		Assert.Equal(2, caster.armor.armorValue);
		Cue(caster, 2f);
		Host.Run(0.2f);
		Assert.Equal(fullHp, target.Hp);
		Cue(caster, 3f);
		Host.Run(1f);
		Assert.Equal(0, caster.armor.armorValue);
		Assert.True(target.Hp < fullHp);
	}

	[Fact]
	public void RingPrisonTrapsTheEnemyInFrontUntilItEnds()
	{
		// Enemy 0 casts the ring on the player 3 ahead of it.
		Cast("EVBELIO", 1, new Vector3(0, 0, 3), 0);
		Cue(caster, 2f);
		Host.Run(0.1f);
		Assert.True(In(target, "Base Layer.RingCatched"));
		Host.Run(2.2f);
		Assert.False(target.animator.GetBool("IsRingPrison"));

		// Enemy 1's first special also traps the player. Its effect instance is gone by 0.5 s,
		// while the player is still held.
		Cast("EVBELIO", 0, new Vector3(0, 0, 3), 1);
		Host.Run(0.5f);
		Assert.True(target.animator.GetBool("IsRingPrison"));
		Assert.False(caster.list_specialFx[0].instance != null);
	}

	[Fact]
	public void SearchTargetChainsToTheNearestNotYetHit()
	{
		int layer = LayerMask.NameToLayer("Player");
		GameObject owner = null, near = null, far = null;
		SearchTarget search = null;
		Build(() =>
		{
			owner = new GameObject("owner");
			near = new GameObject("near");
			far = new GameObject("far");
			near.transform.position = new Vector3(2, 0, 0);
			far.transform.position = new Vector3(5, 0, 0);
			foreach (GameObject go in new[] { owner, near, far }) { go.layer = layer; go.AddComponent<SphereCollider>(); }
			search = owner.AddComponent<SearchTarget>();
			search.Owner = owner;
			// With at most two jumps, the search picks the nearest object not yet hit: near at 2,
			// then far at 5, then nothing once both are hit.
			search.maxJump = 2;
		});
		Assert.Same(near, search.GetTarget());
		search.HitTarget(near);
		Assert.Same(far, search.GetTarget());
		search.HitTarget(far);
		Assert.True(search.isJumpFull);
		Assert.Null(search.GetTarget());
	}
}
