/*
 * These tests drive characters in a running game scene: they send control commands or call a
 * character's methods, step simulated time with Host.Run or Host.Frame, then check the animator
 * state, position, HP, MP, armor and on-screen text. The timings in the checks are tied to those
 * steps, so a longer or shorter step can let a state end, or not yet begin, before it is checked.
 * Duel gives a player and an enemy. The last two tests also check the kill and die messages the
 * gameplay object gets and what follows a player's death.
 */
using UnityEngine;
using Xunit;

public class FightTests : TestScene
{
	[Fact]
	public void ControlsReachTheCharacterOverItsRpcsAndItsAnimatorPlaysTheirStates()
	{
		PlayerControl player = StartGame();
		string me = player.name;
		Vector3 start = player.myTransform.position;
		Assert.True(In(player, "Base Layer.Idle"));
		Control(me, "DoMoveInput 1 0");
		// Half a second of input along x must move the character more than one unit that way while
		// z stays the same to two decimals.
		Host.Run(0.5f);
		Assert.True(In(player, "Base Layer.Run"));
		Assert.True(player.myTransform.position.x > start.x + 1f);
		Assert.Equal(start.z, player.myTransform.position.z, 2);
		float speed = player.rigidbody.velocity.magnitude;
		// A diagonal input must keep the speed measured on the straight run, to one decimal place.
		Control(me, "DoMoveInput 1 1");
		Host.Run(0.5f);
		Assert.Equal(speed, player.rigidbody.velocity.magnitude, 1);
		Control(me, "DoMoveInput 0 0");
		Control(me, "DoJump");
		// At 0.4 s the character must still be in the air above y = 1; after a further 1.2 s it
		// must be back in Idle on the ground.
		Host.Run(0.4f);
		Assert.True(In(player, "Base Layer.Jump"));
		Assert.True(player.myTransform.position.y > 1f);
		Host.Run(1.2f);
		Assert.True(In(player, "Base Layer.Idle"));
		Assert.Equal(0f, player.myTransform.position.y, 2);

		Control(me, "DoRoll");
		// A 0.04 s step lets the command reach its state before it plays out; the 0.7 s step that
		// follows lets the state end before the next command.
		Host.Run(0.04f);
		Assert.True(In(player, "Base Layer.Roll"));
		Host.Run(0.7f);
		Control(me, "DoCharge");
		Host.Run(0.04f);
		// The charge is checked by its tag, not by a full state name.
		Assert.True(player.animator.GetCurrentAnimatorStateInfo(0).IsTag("Charge"));
		Control(me, "DoReleaseCharge");
		Host.Run(0.04f);
		Assert.True(In(player, "Attack.AttackRelease"));
		Host.Run(0.7f);

		Control(me, "DoSpecial 0");
		Host.Run(0.04f);
		Assert.True(In(player, "Base Layer.Special1"));
		// A special costs 5 MP from a full bar.
		Assert.Equal(player.MaxMp - 5f, player.Mp);
		Host.Run(2.5f);
		// A second special sent 2.5 s after the first must not start.
		Control(me, "DoSpecial 0");
		Host.Run(0.04f);
		Assert.False(In(player, "Base Layer.Special1"));
		Host.Run(2f);
		Control(me, "DoMoveInput 1 0");
		// Eight seconds of running along x must still leave the character below x = 20 and on the
		// ground.
		Host.Run(8f);
		Assert.True(player.myTransform.position.x < 20f);
		Assert.Equal(0f, player.myTransform.position.y, 2);
		// A command the character does not have is refused: Program.Control gets the words of
		// "control <name> Fly" and returns false.
		Assert.False(Program.Control(("control " + me + " Fly").Split(' ')));
	}

	[Fact]
	public void AttacksHitTheOpponentInReachWithTheirDamageAndKnockDown()
	{
		PlayerControl enemy;
		PlayerControl player = Duel(new Vector3(0, 0, 1), out enemy);
		float hp = enemy.Hp;
		player.DoAttackL();
		Host.Run(0.4f);
		// One light attack takes exactly PunchDamage, puts the enemy in Hit1 and shows a combo of
		// 1.
		Assert.Equal(hp - player.charStat.PunchDamage, enemy.Hp);
		Assert.True(In(enemy, "BeHit.Hit1"));
		Assert.True(OnScreen("Combo0Digit: [1]"));
		Host.Run(1f);

		// Two more light attacks sent in the same frame must reach Punch2. The total since the
		// first hit is three punches, and the enemy must end up Down.
		player.DoAttackL();
		player.DoAttackL();
		Host.Run(0.8f);
		Assert.True(In(player, "Attack.Punch2"));
		Assert.Equal(hp - 3 * player.charStat.PunchDamage, enemy.Hp, 4);
		Assert.True(In(enemy, "BeHit.Down"));
		Host.Run(1.5f);

		// The enemy is put back in reach before the kick, since it was knocked down.
		enemy.myTransform.position = new Vector3(0, 0, 1);
		hp = enemy.Hp;
		player.DoAttackH();
		Host.Run(0.4f);
		Assert.Equal(hp - player.charStat.KickDamage, enemy.Hp, 4);
		// A heavy attack deals KickDamage and pops the enemy above y = 2 within 0.8 s. After 3 s
		// more, the enemy must be back on the ground in Idle.
		Assert.True(In(enemy, "BeHit.Poped"));
		Host.Run(0.4f);
		Assert.True(enemy.myTransform.position.y > 2f);
		Host.Run(3f);
		Assert.True(In(enemy, "Base Layer.Idle"));
		Assert.Equal(0f, enemy.myTransform.position.y, 2);

		// At three units along z, the light attack must leave HP unchanged.
		enemy.myTransform.position = new Vector3(0, 0, 3);
		hp = enemy.Hp;
		player.DoAttackL();
		Host.Run(0.6f);
		Assert.Equal(hp, enemy.Hp);
	}

	[Fact]
	public void DamageRulesHoldForTeamsDoubleDamageArmorAndKills()
	{
		PlayerControl enemy;
		PlayerControl player = Duel(new Vector3(0, 0, 1), out enemy);
		// Collects the messages sent to the gameplay object; its kill and die entries are checked
		// at the end.
		Receiver logic = GameplayLogic.gamePlayObject.AddComponent<Receiver>();
		float hp = enemy.Hp;
		// Damage between members of the same team is ignored.
		enemy.team = player.team;
		player.DoDamage(enemy.photonView, 1f, Vector3.zero, 0);
		Assert.Equal(hp, enemy.Hp);
		enemy.team = 0;

		// Double damage turns a hit of 1 into a loss of 2 HP.
		player.DoDoubleDamage();
		player.DoDamage(enemy.photonView, 1f, Vector3.zero, 0);
		Assert.Equal(hp - 2f, enemy.Hp);
		player.DoUnDoubleDamage();

		// With two points of breakable armor, a hit whose last argument is 0 removes one point
		// without raising HitCount. A hit with last argument 1 removes the last point and raises
		// HitCount by one.
		enemy.DoSetArmor(new PlayerArmor { type = PlayerArmor.PlayerArmorType.BREAKABLE, armorValue = 2 });
		Host.Run(0.04f);
		int hits = enemy.animator.GetInteger("HitCount");
		player.DoDamage(enemy.photonView, 1f, Vector3.zero, 0);
		// One frame lets the hit be processed before the armor and animator are read.
		Host.Frame();
		Assert.Equal(1, enemy.armor.armorValue);
		Assert.Equal(hits, enemy.animator.GetInteger("HitCount"));
		player.DoDamage(enemy.photonView, 1f, Vector3.zero, 1);
		Host.Frame();
		Assert.Equal(0, enemy.armor.armorValue);
		Assert.Equal(hits + 1, enemy.animator.GetInteger("HitCount"));

		enemy.DoSetArmor(new PlayerArmor { type = PlayerArmor.PlayerArmorType.UNBREAKABLE, armorValue = 1 });
		hp = enemy.Hp;
		// Unbreakable armor absorbs a hit of 5 whose last argument is 3, losing neither HP nor
		// armor points.
		player.DoDamage(enemy.photonView, 5f, Vector3.zero, 3);
		Assert.Equal(hp, enemy.Hp);
		Assert.Equal(1, enemy.armor.armorValue);

		enemy.DoSetArmor(new PlayerArmor());
		Kill(enemy, player);
		Assert.True(enemy.isDie);
		// Exactly two entries must arrive, the kill first and then the die, with these names.
		Assert.Equal(new[] { "kill by EVBELIO", "die BALTON" }, logic.got.FindAll(m => m.StartsWith("kill") || m.StartsWith("die")));
	}

	[Fact]
	public void AnEnemysAttacksKillThePlayerWhoExplodesAndWaitsOutTheCountdownUnrevived()
	{
		StartTitle();
		// Owning a revive item makes death open the DeadItems page.
		DataManager.instance.inventory.AddItem("FINAL LIGHT", 1);
		PlayerControl enemy;
		PlayerControl player = Duel(new Vector3(0, 0, 1), out enemy);
		enemy.SetStat(new CharacterStat { hpLevel = 5, damageLevel = 3 });
		// Up to six light attacks are made one second apart, with the player put back at the
		// origin each time. The loop stops as soon as the player is dead.
		for (int i = 0; i < 6 && !player.isDie; i++)
		{
			player.myTransform.position = Vector3.zero;
			enemy.DoAttackL();
			Host.Run(1f);
		}
		Assert.True(player.isDie);
		Assert.True(In(player, "Base Layer.Die"));
		Assert.True(Find("DeadItems") != null);
		// About 2.1 s after death the death effect has spawned and the player has been moved to
		// the rest zone's x.
		Host.Run(2.1f);
		Assert.True(player.isDeadFxSpawn);
		Assert.Equal(RestZone.staticTransform.position.x, player.myTransform.position.x);
		Host.Run(3f);
		Assert.True(player.isReadyToSpawn);
		// No logged error may start with "Error: Message" while the player is dead.
		Assert.Empty(Host.Logs.FindAll(l => l.StartsWith("Error: Message")));
		// The player stays dead and no result is shown after 4 s more; the result appears within a
		// further 1.5 s.
		Host.Run(4f);
		Assert.True(player.isDie);
		Assert.False(Find("ResultUI") != null);
		Host.Run(1.5f);
		Assert.True(Find("ResultUI") != null);
	}
}
