using System.Collections.Generic;
using OBNONO.Security;
using UnityEngine;
using Xunit;

public class DataManagerTests : TestScene
{
	static void CharacterDatabase()
	{
		CharacterDB db = new GameObject("CharacterDB").AddComponent<CharacterDB>();
		db.list_character = new InAppCharacter[] {
			new InAppCharacter { nameID = "EVBELIO", stat = new CharacterStat { hpLevel = 1 } },
			new InAppCharacter { nameID = "SEVEN", stat = new CharacterStat() },
		};
	}

	[Fact]
	public void FirstRunMakesGuestProfileAndGoldIsSavedEncryptedAndLoadedBack()
	{
		Build(CharacterDatabase);
		DataManager data = DataManager.instance;
		Assert.Equal("GUEST", data.userID);
		Assert.True(data.charInventory.HaveCharacter("EVBELIO"));
		Assert.False(data.charInventory.HaveCharacter("SEVEN"));
		Assert.Equal("EVBELIO", data.charInventory.lastUseChar);

		data.goldAndDiamon.AddMoney(250, MoneyType.GOLD);
		Host.Frame();
		string stored = PlayerPrefs.GetString(MD5Hash.GetMd5Hash("playerData"));
		Assert.DoesNotContain("gold", stored);
		Assert.Contains("\"gold\":250", Crypto.DecryptStringAES(stored, "<PREFS_ENCRYPTION_KEY>"));

		Host.Reset(saveFolder);
		Build(CharacterDatabase);
		Assert.Equal(250, DataManager.instance.goldAndDiamon.gold);
	}
}
