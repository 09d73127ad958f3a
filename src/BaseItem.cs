/*
 * Switches an item on for a user, caching its PlayerControl before OnActiveItem is sent so sibling
 * handlers can use it; switching off sends OnDeActiveItem, then hides the object.
 */
using UnityEngine;


public class BaseItem : MonoBehaviour
{
		public GameObject user;
		protected PlayerControl myControl;
		public bool isActive = false;

		public void ActiveItem (GameObject obj)
		{
				user = obj;
				isActive = true;
				gameObject.SetActive (true);
				myControl = user.GetComponent<PlayerControl> ();
				SendMessage ("OnActiveItem");
		}

		public void DeActiveItem ()
		{
				isActive = false;
				SendMessage ("OnDeActiveItem");
				gameObject.SetActive (false);
		}
}
