/*
 * Shows the shared gold and diamond balances in two labels, and starts a one-second tween of the
 * displayed number whenever a balance differs from the last value seen.
 */
using UnityEngine;

public class GoldAndDiamonUIControl : MonoBehaviour
{
	
	public	UILabel	label_gold;
	public	UILabel	label_diamon;
	
	private int	currentGold;
	private int	currentDiamon;
	
	public int displayGold{get; set;}
	public int displayDiamon{get; set;}
	
	GoTween tween_gold;
	GoTween tween_diamon;
	
	void Update()
	{
		
		
		
		// A tween starts only when the balance changes. Any running tween is completed first, so
		// the display jumps to the old target before the new tween starts.
		if(currentGold!=MonoSingleton<DataManager>.instance.goldAndDiamon.gold)
		{
			if(tween_gold!=null)
			{
				tween_gold.complete();
			}
			currentGold = MonoSingleton<DataManager>.instance.goldAndDiamon.gold;
			tween_gold = Go.to(this, 1f ,new GoTweenConfig().intProp("displayGold",currentGold));
			
		}
		if(currentDiamon!=MonoSingleton<DataManager>.instance.goldAndDiamon.diamon)
		{
			if(tween_diamon!=null)
			{
				tween_diamon.complete();
			}
			currentDiamon = MonoSingleton<DataManager>.instance.goldAndDiamon.diamon;
			tween_diamon = Go.to(this, 1f ,new GoTweenConfig().intProp("displayDiamon",currentDiamon));
			tween_diamon.play();
		}
		
		
		
		
		// The labels are rewritten every frame from the tweened display values, not from the
		// balances.
		label_gold.text = displayGold.ToString();
		label_diamon.text = displayDiamon.ToString();
		
	}
}
