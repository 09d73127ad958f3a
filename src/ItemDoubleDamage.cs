/*
 * Turns on double damage for the user, parents itself at the user's origin, and turns it off on
 * deactivation.
 */
using UnityEngine;

public class ItemDoubleDamage : ItemOneLifeActive
{
		protected override void OnActiveItem ()
		{
				base.OnActiveItem ();
				myControl.DoDoubleDamage ();
				myTransform.parent = baseItem.user.transform;
				myTransform.localPosition = Vector3.zero;
		}

		void OnDeActiveItem ()
		{
				myControl.DoUnDoubleDamage ();
		}
}
