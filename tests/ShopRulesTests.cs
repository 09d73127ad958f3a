/*
 * Checks CharacterDB's level-cost formulas and the add, remove and duplicate rules of the item,
 * character and message inventories. Each is built by hand, with no scene.
 */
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
		// Level 5 is half of the max level 10. There the curve gives 0.25, so the total is 0.25 ×
		// 1000 = 250.
		Assert.Equal(250, db.GetTotalCostAtLevel(5));
		Assert.Equal(151, db.GetUpgradeCostAtLevel(8));
		Assert.Equal(50, db.GetUpgradeCostAtLevel(1));
		Assert.Equal(db.GetUpgradeCostAtLevel(10), db.GetUpgradeCostAtLevel(12));
	}

	[Fact]
	public void InventoriesAddRemoveAndRefuseDuplicates()
	{
		ItemInventory items = new ItemInventory();
		items.Init();
		items.AddItem("ARMOR");
		items.AddItem("ARMOR", 2);
		// Removing 5 from the 3 held stops at 0, and the entry stays in the inventory.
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
		// The second add of SEVEN changes nothing: the stored stat keeps hpLevel 1 even though the
		// passed object was raised to 4.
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
}
