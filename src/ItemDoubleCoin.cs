/*
 * On activation, doubles the gold multiplier of the scene's gold and score manager, if one exists.
 */
using UnityEngine;

public class ItemDoubleCoin : MonoBehaviour
{
		void OnActiveItem ()
		{
				InGameGoldAndScoreManager gsm = (InGameGoldAndScoreManager)FindObjectOfType(typeof(InGameGoldAndScoreManager));
		if (gsm != null) {
						gsm.goldMultiply *= 2;
				}
		}
}
