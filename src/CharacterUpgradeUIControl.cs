/*
 * Shows the active character's stats and lets the player spend gold to raise one chosen stat,
 * which also raises the character level by one. UpdateUI reads the last used character from the
 * inventory, shows only its matching 3D model, fills the progress bars as level divided by the
 * maximum from CharacterDB, and computes both the next upgrade price and the reset refund.
 * OnSelectAttribute records which bar's checkbox was picked as a field name, and OnUpgrade feeds
 * that name to CharacterStat.AddAttribute. Reset first asks for confirmation through
 * OnTriggerMessage, then refunds gold and restores the base stat.
 */
using UnityEngine;

public class CharacterUpgradeUIControl : MonoBehaviour {

	public GameObject	eventTarget;
	public string 		lackGoldFunctionName;

	public SpecialFx	fx_levelup;
	public UILabel		label_charLevel;
	public UILabel		label_charName;
	public UILabel		label_upgradePrice;
	public UILabel 		lable_resetRefund;
	public SolmezaProgressBar	hpBar;
	public SolmezaProgressBar	spBar;
	public SolmezaProgressBar	atkBar;
	public SolmezaProgressBar	coinBar;
	public SolmezaProgressBar	spcBar;

	public GameObject	group_3dChar;
	public UIButton 	button_upgrade;
	public GameObject	button_reset;

	/// <summary>
	/// Filled by UpdateUI; OnUpgrade and OnResetConfirm rely on it having run for the current
	/// character.
	/// </summary>
	CharacterStat selectCharStat = null;
	CharacterStat maxStat;
	int upgradeCost = 0;
	string selectCharNameID = string.Empty;
	/// <summary>
	/// Field name in CharacterStat set by OnSelectAttribute; empty until a bar is chosen.
	/// </summary>
	string selectAttribute = string.Empty;

	ShowUltraControl selectShowUltra;
	/// <summary>
	/// Time of the last level-up effect, used to play it at most once per second.
	/// </summary>
	float		lastUpdateTimeStamp = 0;
	int 		refund = 0;

	void Awake() {
		maxStat = MonoSingleton<CharacterDB>.instance.maxStat;
	}

	void OnRefreshShopAndUpgrade() {
		UpdateUI();
	}

	void UpdateUI() {
		Debug.Log("last use char " + MonoSingleton<DataManager>.instance.charInventory.lastUseChar);
		selectCharNameID = MonoSingleton<DataManager>.instance.charInventory.lastUseChar;
		bool isFindChar = false;
		// Activates the child whose name equals the character ID and hides the rest; a missing
		// match only logs, leaving selectShowUltra as it was.
		foreach(Transform child in group_3dChar.transform) {
			if(child.name == selectCharNameID) {
				isFindChar = true;
				if(!child.gameObject.activeSelf) {
					child.gameObject.SetActive(true);
				}
				selectShowUltra = child.GetComponent<ShowUltraControl>();
			} 
			else {
				child.gameObject.SetActive(false);
			}
		}

		if(!isFindChar) {
			Debug.LogError("Error:: no character in group_3dChar name match: " + selectCharNameID);
		}


		selectCharStat = MonoSingleton<DataManager>.instance.charInventory.GetCharacterStat(selectCharNameID);
		label_charName.text = selectCharNameID;
		label_charLevel.text = "LV. " + selectCharStat.characterLevel;
		// Price is looked up for the next level, so a level 3 character shows the cost of level 4.
		upgradeCost = MonoSingleton<CharacterDB>.instance.GetUpgradeCostAtLevel(selectCharStat.characterLevel + 1);
		label_upgradePrice.text = upgradeCost.ToString();

		// Bar fill is level over maximum level; hpLevel 3 with a maximum of 10 fills 0.3.
		hpBar.SetProgress("HP  " + selectCharStat.Hp, 
		                  divIntToFloat(selectCharStat.hpLevel, maxStat.hpLevel)
		                  );

		spBar.SetProgress("SP  " + selectCharStat.Mp, 
		                  divIntToFloat(selectCharStat.mpLevel, maxStat.mpLevel)
		                  );

		atkBar.SetProgress("ATTACK  " + selectCharStat.PunchDamage, 
		                   divIntToFloat(selectCharStat.damageLevel, maxStat.damageLevel)
		                   );

		spcBar.SetProgress("SPECIAL+" + (selectCharStat.skillLevel*15) + "%", 
		                   divIntToFloat(selectCharStat.skillLevel, maxStat.skillLevel)
		                   );

		coinBar.SetProgress("SPEED+" + (selectCharStat.speedLevel*10) + "%", 
		                    divIntToFloat(selectCharStat.speedLevel, maxStat.speedLevel)
		                    );

        float level = selectCharStat.characterLevel;
        float maxLevel      = MonoSingleton<CharacterDB>.instance.maxStat.characterLevel;

        // Upgrading is disabled only when the level equals the maximum exactly.
        if(level == maxLevel) {
            button_upgrade.isEnabled = false;
        }
        else {
            button_upgrade.isEnabled = true;
        }


		// reset
		if(level == 1 ) {
			button_reset.SetActive(false);
			refund = 0;
		}
		else {
			button_reset.SetActive(true);
			// Refund is 80% of the gold spent above level 1, rounded down: with totals of 1000 at
			// the current level and 100 at level 1, the refund is floor(900 × 0.8) = 720.
			refund = MonoSingleton<CharacterDB>.instance.GetTotalCostAtLevel(selectCharStat.characterLevel);	// refund 80%
			refund = refund - MonoSingleton<CharacterDB>.instance.GetTotalCostAtLevel(1);
			refund = Mathf.FloorToInt(refund*0.8f);
			lable_resetRefund.text = "+" + refund;
		}
	}

	float divIntToFloat(int a, int b) {
		return (float)a/(float)b;
	}

	/// <summary>
	/// Used by every bar above, since CharacterStat levels are floats.
	/// </summary>
	float divIntToFloat(float a, float b) {
		return a/b;
	}

	void OnResetStat() {

		// Asks a listener on this object to show the reset confirmation; OnResetConfirm or
		// OnResetCancel follows.
		SendMessage("OnTriggerMessage", "OnResetStat");
	}

	void OnResetConfirm() {
		// Uses the refund computed by the last UpdateUI, then replaces the stats with the
		// character's base stat and refreshes.
		MonoSingleton<DataManager>.instance.goldAndDiamon.AddMoney(refund, MoneyType.GOLD);
		
		CharacterStat stat = MonoSingleton<CharacterDB>.instance.GetCharacterBaseStat(selectCharNameID);
		Debug.Log(stat.characterLevel);
		MonoSingleton<DataManager>.instance.charInventory.UpgradeChracter(selectCharNameID, stat);
		UpdateUI();

		SendMessage("OnTriggerMessage", "OnResetDone");
	}

	void OnResetCancel() {
		SendMessage("OnTriggerMessage", "OnResetDone");
	}

	void OnSelectAttribute(bool isSelect) {
		if(isSelect) {
			// Maps the checkbox to a stat by which bar it sits under; the coin bar selects
			// speedLevel, matching its SPEED label.
			Transform uiCheckboxTransform = UICheckbox.current.transform;
			if(uiCheckboxTransform.IsChildOf(hpBar.transform)) {
				selectAttribute = "hpLevel";
			}
			else if(uiCheckboxTransform.IsChildOf(spBar.transform)) {
				selectAttribute = "mpLevel";
			}
			else if(uiCheckboxTransform.IsChildOf(atkBar.transform)) {
				selectAttribute = "damageLevel";
			}
			else if(uiCheckboxTransform.IsChildOf(coinBar.transform)) {
				selectAttribute = "speedLevel";
			}
			else if(uiCheckboxTransform.IsChildOf(spcBar.transform)) {
				selectAttribute = "skillLevel";
			}
		}
	}

	void OnUpgrade() {
		if(MonoSingleton<DataManager>.instance.goldAndDiamon.CanBuy(upgradeCost, MoneyType.GOLD)) {

			System.Object attObj = MonoSingleton<CharacterDB>.instance.maxStat.GetAttribute(selectAttribute);

			if(attObj != null) {
				float maxAttributeValue = (float)attObj;
				float maxCharacterLevel	= MonoSingleton<CharacterDB>.instance.maxStat.characterLevel;

				// The level is raised only after the chosen stat succeeds, because && stops at the
				// first false; gold is charged and the inventory updated only when both succeed.
				if(selectCharStat.AddAttribute(selectAttribute, maxAttributeValue) &&
				   selectCharStat.AddAttribute("characterLevel", maxCharacterLevel)){
					MonoSingleton<DataManager>.instance.goldAndDiamon.Purchase(upgradeCost, MoneyType.GOLD);
					MonoSingleton<DataManager>.instance.charInventory.UpgradeChracter(selectCharNameID, selectCharStat);
					UpdateUI();
					// The level-up animation and effect play at most once per second, but stats
					// still rise on every tap.
					if(Time.time - lastUpdateTimeStamp >= 1.0f) {
						selectShowUltra.LevelUpAct();
						StartCoroutine(fx_levelup.Spawn());
						lastUpdateTimeStamp = Time.time;
					}
					fx_levelup.instance.transform.localScale = Vector3.one;
					Debug.Log("upgrade complete");
				}
				else {
					Debug.Log("can't add attribute is already max: " + selectAttribute);
				}
			}
			else {
				Debug.LogError("ERROR:: not attribute name in characterState:" + selectAttribute);
			}

		}
		else {
			eventTarget.SendMessage(lackGoldFunctionName);
		}
	}
}
