using UnityEngine;
using Xunit;

public class FightTests : TestScene
{
	[Fact]
	public void InputsReachTheCharacterOverItsRpcsAndShowInItsAnimator()
	{
		PlayerControl player = StartGame();
		Animator animator = player.animator;
		player.DoJump();
		player.DoRoll();
		player.DoAttackL();
		player.DoCharge();
		Host.Frame();
		Assert.True(animator.GetBool("IsJump"));
		Assert.True(animator.GetBool("IsRoll"));
		Assert.Equal(1, animator.GetInteger("AttackSeq"));
		Assert.Equal(1, animator.GetInteger("InputAttackType"));
		Assert.True(animator.GetBool("IsAttackCharge"));
		player.DoAttackH();
		player.DoReleaseCharge();
		player.DoSpecial(0);
		Host.Frame();
		Assert.False(animator.GetBool("IsJump"));
		Assert.Equal(2, animator.GetInteger("InputAttackType"));
		Assert.False(animator.GetBool("IsAttackCharge"));
		Assert.True(animator.GetBool("IsSpecial"));

		player.DoSetMp(player, 1f);
		player.DoSpecial(0);
		Host.Frame();
		Assert.False(animator.GetBool("IsSpecial"));

		animator.Play("Base Layer.Run", "MoveAble");
		player.myTransform.position = Vector3.zero;
		player.DoMoveInput(1f, 0f);
		Host.Run(0.5f);
		Assert.True(player.myTransform.position.x > 1f);
		Assert.Equal(0f, player.myTransform.position.z, 2);
	}

	[Fact]
	public void AnAttackStateHitsTheOpponentInReachWithItsDamageAndDownType()
	{
		PlayerControl enemy;
		PlayerControl player = Duel(new Vector3(0, 0, 1), out enemy);
		float hp = enemy.Hp;
		player.animator.Play("Base Layer.Punch", "Attack");
		player.animator.SetFloat("AttackDoDamage", 1f);
		player.animator.SetFloat("AttackDamage", 1f);
		player.animator.SetFloat("AttackDoDown", 1f);
		Host.Run(0.04f);
		Assert.Equal(hp - player.charStat.PunchDamage, enemy.Hp);
		Assert.Equal(2, enemy.animator.GetInteger("DownType"));

		player.animator.Play("Base Layer.Kick", "Attack");
		player.animator.SetFloat("AttackDamage", 2f);
		Host.Run(0.04f);
		Assert.Equal(hp - player.charStat.PunchDamage - player.charStat.KickDamage, enemy.Hp, 4);
		Assert.Equal(3, enemy.animator.GetInteger("DownType"));

		enemy.myTransform.position = new Vector3(0, 0, 3);
		hp = enemy.Hp;
		player.animator.Play("Base Layer.Uppercut", "Attack");
		player.animator.SetFloat("AttackDamage", 3f);
		Host.Run(0.04f);
		Assert.Equal(hp, enemy.Hp);
	}

	[Fact]
	public void DamageRulesHoldForTeamsDoubleDamageArmorAndKills()
	{
		PlayerControl enemy;
		PlayerControl player = Duel(new Vector3(0, 0, 1), out enemy);
		Receiver logic = GameplayLogic.gamePlayObject.AddComponent<Receiver>();
		float hp = enemy.Hp;
		enemy.team = player.team;
		player.DoDamage(enemy.photonView, 1f, Vector3.zero, 0);
		Assert.Equal(hp, enemy.Hp);
		enemy.team = 0;

		player.DoDoubleDamage();
		player.DoDamage(enemy.photonView, 1f, Vector3.zero, 0);
		Assert.Equal(hp - 2f, enemy.Hp);
		player.DoUnDoubleDamage();

		enemy.DoSetArmor(new PlayerArmor { type = PlayerArmor.PlayerArmorType.BREAKABLE, armorValue = 2 });
		Host.Run(0.04f);
		int hits = enemy.animator.GetInteger("HitCount");
		player.DoDamage(enemy.photonView, 1f, Vector3.zero, 0);
		Host.Frame();
		Assert.Equal(1, enemy.armor.armorValue);
		Assert.Equal(hits, enemy.animator.GetInteger("HitCount"));
		player.DoDamage(enemy.photonView, 1f, Vector3.zero, 1);
		Host.Frame();
		Assert.Equal(0, enemy.armor.armorValue);
		Assert.Equal(hits + 1, enemy.animator.GetInteger("HitCount"));

		enemy.DoSetArmor(new PlayerArmor { type = PlayerArmor.PlayerArmorType.UNBREAKABLE, armorValue = 1 });
		hp = enemy.Hp;
		player.DoDamage(enemy.photonView, 5f, Vector3.zero, 3);
		Assert.Equal(hp, enemy.Hp);
		Assert.Equal(1, enemy.armor.armorValue);

		enemy.DoSetArmor(new PlayerArmor());
		Kill(enemy, player);
		Assert.True(enemy.isDie);
		Assert.Equal(new[] { "kill by EVBELIO", "die BALTON" }, logic.got.FindAll(m => m.StartsWith("kill") || m.StartsWith("die")));
	}

	[Fact]
	public void ADeadPlayerIsReadyToRespawnAfterItsDieStateAndComesBackFull()
	{
		StartTitle();
		DataManager.instance.inventory.AddItem("FINAL LIGHT", 1);
		PlayerControl player = StartGame();
		GameplayLogic.gamePlayObject.GetComponent<ItemInGameDeadUIControl>().conitnueCount = 30;
		Host.Run(3.6f);
		Kill(player, Enemies()[0]);
		player.animator.Play("Base Layer.Die");
		Host.Run(2.1f);
		Assert.True(player.isDeadFxSpawn);
		Assert.Equal(RestZone.staticTransform.position.x, player.myTransform.position.x);
		Host.Run(5f);
		Assert.True(player.isReadyToSpawn);
		Assert.True(player.isDie);
		Host.Run(4.1f);
		Assert.True(player.isDie);
	}
}
