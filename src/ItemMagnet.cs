/*
 * On activation, copies this item's radius and magnet force onto the user's AutoMagnet.
 */
using UnityEngine;

public class ItemMagnet : MonoBehaviour
{
	private BaseItem baseItem;
	public float radius = 3f;
	public float magnetForce = 3f;
	
	void OnActiveItem ()
	{
		baseItem = GetComponent<BaseItem> ();
		AutoMagnet mag = baseItem.user.GetComponent<AutoMagnet> ();
		mag.radius = radius;
		mag.magnetForce = magnetForce;
	}
}
