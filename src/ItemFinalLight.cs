/*
 * On activation, respawns the item's user and sends OnContinue to the gameplay object.
 */
using UnityEngine;

public class ItemFinalLight : MonoBehaviour
{
		void OnActiveItem ()
		{
				BaseItem baseItem = GetComponent<BaseItem> ();
				PlayerControl pControl = baseItem.user.GetComponent<PlayerControl> ();
				pControl.DoReSpawn ();
				GameplayLogic.gamePlayObject.SendMessage ("OnContinue");
		}
}
