/*
 * Item behaviour that, once activated, moves to the user's position and then deactivates its
 * BaseItem when the user dies or itemDuration runs out.
 */
using UnityEngine;

public class ItemOneLifeActive : MonoBehaviour
{
	protected	Transform	myTransform;
	
	public	float	itemDuration = 0f; // if 0 or negative will lock untill player die
	private	float	activeTimeStamp;
	
	protected BaseItem	baseItem;
	protected PlayerControl myControl;
	
	
	protected virtual void OnActiveItem()
	{
		baseItem = GetComponent<BaseItem>();
		myControl = baseItem.user.GetComponent<PlayerControl>();
		myTransform = transform;
		myTransform.position = baseItem.user.transform.position;
		activeTimeStamp = Time.time;
	}
	
	
	/// <summary>
	/// baseItem and myControl are assigned only in OnActiveItem, so Update relies on that having
	/// run first.
	/// </summary>
	protected void Update()
	{
		if(baseItem.isActive)
		{
			if(myControl.isDie || IsTimeOut())
			{
				baseItem.DeActiveItem();
			}
		}
	}
	
	private bool IsTimeOut()
	{
		// A duration of zero or less never times out; with 5, deactivation comes 5 seconds after
		// activation.
		if(itemDuration<=0)
		{
			return false;
		}
		if(Time.time-activeTimeStamp>=itemDuration)
		{
			return true;
		}
		return false;
	}
}
