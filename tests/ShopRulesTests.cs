using UnityEngine;
using Xunit;

public class ShopRulesTests : TestScene
{
	[Fact]
	public void LevelCostsFollowTheCurveAndAreCappedAtTheMaxLevel()
	{
		CharacterDB db = new GameObject("db").AddComponent<CharacterDB>();
		db.maxStat = new CharacterStat { characterLevel = 10 };
		db.normalizeLevelupCost = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.25f), new Keyframe(1, 1));
		db.totalGoldtoMaxLevel = 1000;
		Assert.Equal(50, db.GetTotalCostAtLevel(1));
		Assert.Equal(250, db.GetTotalCostAtLevel(5));
		Assert.Equal(151, db.GetUpgradeCostAtLevel(8));
		Assert.Equal(50, db.GetUpgradeCostAtLevel(1));
		Assert.Equal(db.GetUpgradeCostAtLevel(10), db.GetUpgradeCostAtLevel(12));
	}

	[Fact]
	public void StatDerivesItsValuesAndAddAttributeStopsAtTheMax()
	{
		CharacterStat stat = new CharacterStat { hpLevel = 2, speedLevel = 10, skillLevel = 2, damageLevel = 1 };
		Assert.Equal(14.5f, stat.Hp);
		Assert.Equal(6f, stat.Speed);
		Assert.Equal(0.3f, stat.SkillDamageMultiply, 4);
		Assert.Equal(1.8f, stat.KickDamage, 4);
		Assert.True(stat.AddAttribute("hpLevel", 3));
		Assert.False(stat.AddAttribute("hpLevel", 3));
		Assert.Equal(3f, stat.hpLevel);
		Assert.Throws<System.NullReferenceException>(() => stat.AddAttribute("noSuchLevel", 3));

		CharacterStat sum = new CharacterStat();
		sum.AddStat(stat);
		Assert.Equal(2, sum.characterLevel);
	}

	[Fact]
	public void MoneyIsCheckedAndTakenByItsType()
	{
		GoldAndDiamonManager wallet = new GoldAndDiamonManager { gold = 100, diamon = 2 };
		Assert.True(wallet.CanBuy(100, MoneyType.GOLD));
		Assert.False(wallet.CanBuy(3, MoneyType.DIAMON));
		Assert.False(wallet.Purchase(3, MoneyType.DIAMON));
		Assert.True(wallet.Purchase(2, MoneyType.DIAMON));
		Assert.Equal(0, wallet.diamon);
		Assert.Equal(100, wallet.gold);
		Assert.True(wallet.CanBuy(100, (MoneyType)7));
		wallet.AddMoney(-30, MoneyType.GOLD);
		Assert.Equal(70, wallet.gold);
	}

	[Fact]
	public void InventoriesAddRemoveAndRefuseDuplicates()
	{
		ItemInventory items = new ItemInventory();
		items.Init();
		items.AddItem("ARMOR");
		items.AddItem("ARMOR", 2);
		items.RemoveItem("ARMOR", 5);
		Assert.Equal(0, items.GetItemQuantity("ARMOR"));
		Assert.True(items.GetAllItemNameIDInInventory().ContainsKey("ARMOR"));
		items.RemoveItem("NONE");
		Assert.Equal(0, items.GetItemQuantity("NONE"));

		CharacterInventory chars = new CharacterInventory();
		chars.Init();
		CharacterStat stat = new CharacterStat { hpLevel = 1 };
		chars.AddChracter("SEVEN", stat);
		stat.hpLevel = 4;
		chars.AddChracter("SEVEN", stat);
		Assert.Equal(1, chars.GetCharacterStat("SEVEN").hpLevel);
		Assert.False(chars.UseCharacter("ACE"));
		Assert.True(chars.UseCharacter("SEVEN"));
		chars.UpgradeChracter("ACE", stat);
		Assert.Null(chars.GetCharacterStat("ACE"));

		DeveloperMessageInventory messages = new DeveloperMessageInventory();
		messages.Init();
		Assert.True(messages.AddMessage("7"));
		Assert.False(messages.AddMessage("7"));
	}

	[Fact]
	public void StaminaRechargesSeveralUnitsCappedAndUnlimitedKeepsItFull()
	{
		StaminaManager stamina = new StaminaManager { currentStamina = 8, rechargeTimeSecPerUnit = 30 };
		Host.Frame();
		stamina.Update();
		Assert.Equal("RECHARGE", stamina.state);
		stamina.currentRechargeTime = 100;
		stamina.Update();
		Assert.Equal(8, stamina.currentStamina);
		stamina.currentRechargeTime = 100;
		stamina.Update();
		Assert.Equal(10, stamina.currentStamina);
		Assert.Equal("IDLE", stamina.state);
		Assert.True(stamina.isStaminaChange);
		stamina.Update();
		Assert.False(stamina.isStaminaChange);

		stamina.isUnlimited = true;
		stamina.Update();
		stamina.Update();
		Assert.Equal(99, stamina.currentStamina);
		stamina.AddStamina(-1);
		stamina.Update();
		Assert.Equal(99, stamina.currentStamina);
	}
}
