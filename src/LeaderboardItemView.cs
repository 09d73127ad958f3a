/*
 * Fills one row's labels; score and rank use N0, grouping digits with no decimals.
 */
using UnityEngine;

public class LeaderboardItemView : MonoBehaviour {
	public UILabel label_name;
	public UILabel label_score;
	public UILabel label_rank;

	public void Init(LeaderboardItemModel model) {
		label_name.text = model.name;
		label_score.text = model.score.ToString("N0");
		label_rank.text = model.rank.ToString("N0");
	}
}
