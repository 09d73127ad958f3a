/*
 * Armor item that gives its user new armor with the configured value and type on activation,
 * follows the user while active, and sets cleared armor on deactivation.
 */
using UnityEngine;

public class ItemArmor : ItemOneLifeActive
{
		public PlayerArmor armor;

		protected override void OnActiveItem ()
		{
				PlayerArmor arm = new PlayerArmor ();
				arm.armorValue = armor.armorValue;
				arm.type = armor.type;
				base.OnActiveItem ();
				myControl.DoSetArmor (arm);
		}

		void Update ()
		{
				base.Update ();
				if (baseItem.isActive) {
						myTransform.position = baseItem.user.transform.position;
				}
		}

		void OnDeActiveItem ()
		{
				PlayerArmor arm = new PlayerArmor ();
				arm.ClearArmor ();
				myControl.DoSetArmor (arm);
		}
}
