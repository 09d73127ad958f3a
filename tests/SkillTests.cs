using UnityEngine;
using Xunit;

// Each skill, spawned by its fighter's SpecialFx when the special fires, finds its targets at its
// cue and deals its damage. The enemy stands where the skill should reach it.
public class SkillTests : TestScene
{
	PlayerControl player, enemy;
	float fullHp;

	void Cast(string skill, Vector3 enemyAt, float cue = 1f)
	{
		player = Duel(enemyAt, out enemy, skill);
		fullHp = enemy.Hp;
		Special(player, cue);
		Assert.Same(player, player.list_specialFx[0].instance.GetComponent<BaseSkill>().myControl);
	}

	float Damage
	{
		get { float b = player.list_specialFx[0].fxObject.GetComponent<BaseSkill>().baseDamage; return b + b * player.charStat.SkillDamageMultiply; }
	}

	[Fact]
	public void ExplosionArmorsTheCasterAndHitsThoseWithinItsRadius()
	{
		Cast("Skill_Explode", new Vector3(0, 0, 2.5f));
		Assert.Equal(3, player.armor.armorValue);
		player.animator.SetFloat("SpecialDoDamage", 2f);
		Host.Run(0.04f);
		Assert.Equal(fullHp - Damage, enemy.Hp, 4);
		Assert.Equal(0, player.armor.armorValue);

		Cast("Skill_Explode", new Vector3(0, 0, 3.5f));
		player.animator.SetFloat("SpecialDoDamage", 2f);
		Host.Run(0.04f);
		Assert.Equal(fullHp, enemy.Hp);
	}

	[Fact]
	public void GuillotineThrowsTwoProjectilesAtItsCues()
	{
		Cast("Skill_Guilotine", new Vector3(1, 0, 3));
		Host.Run(0.5f);
		Assert.Equal(fullHp - Damage, enemy.Hp, 4);
		player.animator.SetFloat("SpecialDoDamage", 2f);
		Host.Run(0.5f);
		Assert.Equal(fullHp - 2 * Damage, enemy.Hp, 4);
	}

	[Fact]
	public void BeamsHitTheFirstPlayerAlongThemAtTheirInterval()
	{
		Cast("Skill_Beam", new Vector3(0, 0, 4));
		Host.Run(0.5f);
		Assert.True(enemy.Hp <= fullHp - 2 * Damage + 0.01f);

		Cast("Skill_BeamAttack", new Vector3(3, 0, 0));
		Host.Run(0.3f);
		Assert.Equal(1f, player.myTransform.forward.x, 2);
		Assert.True(enemy.Hp < fullHp);

		Cast("Skill_BeamParticle", new Vector3(0, 0, 4));
		Host.Run(0.3f);
		Assert.True(enemy.Hp < fullHp);
		Assert.Equal(4f - 1.5f, player.list_specialFx[0].instance.transform.Find("BeamHit").localPosition.z, 1);

		Cast("Skill_BeamParticle", new Vector3(0, 0, 12));
		Host.Run(0.3f);
		Assert.Equal(fullHp, enemy.Hp);
	}

	[Fact]
	public void BeamCastFiresBulletsThatReportTheirHits()
	{
		Cast("Skill_BeamCast", new Vector3(0, 0, 3));
		Host.Run(1.5f);
		Assert.Equal(fullHp - 3 * Damage, enemy.Hp, 4);
	}

	[Fact]
	public void CrossHoversOverTheEnemyFallsAtItsCueAndPinsIt()
	{
		Cast("Skill_Cross", new Vector3(0, 0, 3));
		Assert.Equal(5f, player.list_specialFx[0].instance.transform.position.y, 2);
		player.animator.SetFloat("SpecialDoDamage", 2f);
		Host.Run(0.8f);
		Assert.True(enemy.animator.GetBool("IsCrossCatch"));
		Host.Run(2.5f);
		Assert.False(enemy.animator.GetBool("IsCrossCatch"));
	}

	[Fact]
	public void AreaDamageHitsTheOtherTeamAroundIt()
	{
		Cast("Skill_Area", new Vector3(0, 0, 1.5f));
		Host.Frame();
		player.list_specialFx[0].instance.SendMessage("OnDamageInArea");
		Host.Frame();
		Assert.Equal(fullHp - Damage, enemy.Hp, 4);
		Assert.Contains(enemy.animator.GetInteger("DownType"), new[] { 1, 2 });
	}

	[Fact]
	public void EyeSluggerTakesOffThenHomesOnTheNearestEnemy()
	{
		Cast("Skill_EyeSlugger", new Vector3(3, 0, 0));
		Host.Frame();
		Assert.False(player.transform.Find("Hand").gameObject.activeSelf);
		Host.Run(2f);
		Assert.Equal(fullHp - Damage, enemy.Hp, 4);
		Host.Run(1.2f);
		Assert.True(player.transform.Find("Hand").gameObject.activeSelf);
	}

	[Fact]
	public void FatherCatchGrabsTheNearestThenThrowsIt()
	{
		player = Duel(new Vector3(0, 0, 1.5f), out enemy, "Skill_FatherCatch");
		player.animator.SetFloat("TryCatching", 1f);
		Special(player, 1f);
		Host.Frame();
		Assert.True(enemy.animator.GetBool("IsCatchedByFather"));
		Assert.True(player.animator.GetBool("IsFatherCatchSuccess"));
		player.animator.SetFloat("AttackForceZ", 6f);
		player.animator.SetFloat("SpecialDoDamage", 2f);
		Host.Run(0.04f);
		Assert.False(enemy.animator.GetBool("IsCatchedByFather"));
		Assert.Equal(6f, enemy.rigidbody.velocity.z, 2);
	}

	[Fact]
	public void ChargeHitsEachEnemyItMeetsOnce()
	{
		Cast("Skill_Charge", new Vector3(0, 0, 3));
		Host.Run(0.1f);
		enemy.myTransform.position = new Vector3(0, 0, 0.8f);
		Host.Run(0.1f);
		Assert.Equal(fullHp - Damage, enemy.Hp, 4);
		Host.Run(0.2f);
		Assert.Equal(fullHp - Damage, enemy.Hp, 4);
		Assert.Equal(1f, player.animator.GetFloat("Speed"), 2);
	}

	[Fact]
	public void LightningBallAndFireBallExplodeOnTheFirstTheyTouch()
	{
		Cast("Skill_Lightning", new Vector3(0, 0, 2));
		Host.Run(1f);
		Assert.Equal(fullHp - Damage, enemy.Hp, 4);

		Cast("Skill_FireBall", new Vector3(0, 0, 2));
		Host.Frame();
		Assert.Equal(2, player.armor.armorValue);
		player.animator.SetFloat("SpecialDoDamage", 2f);
		Host.Run(0.5f);
		Assert.Equal(fullHp, enemy.Hp);
		player.animator.SetFloat("SpecialDoDamage", 3f);
		Host.Run(1f);
		Assert.Equal(0, player.armor.armorValue);
		Assert.True(enemy.Hp < fullHp);
	}

	[Fact]
	public void RingPrisonTrapsTheEnemyInFrontUntilItEnds()
	{
		Cast("Skill_RingPrison", new Vector3(0, 0, 3));
		player.animator.SetFloat("SpecialDoDamage", 2f);
		Host.Run(0.1f);
		Assert.True(enemy.animator.GetBool("IsRingPrison"));
		Host.Run(2.2f);
		Assert.False(enemy.animator.GetBool("IsRingPrison"));

		Cast("Skill_RingProjectile", new Vector3(0, 0, 3));
		Host.Run(0.5f);
		Assert.True(enemy.animator.GetBool("IsRingPrison"));
		Assert.False(player.list_specialFx[0].instance != null);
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
