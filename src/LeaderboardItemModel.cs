/*
 * Plain data for one leaderboard row: name, score and rank.
 */
using UnityEngine;

public class LeaderboardItemModel  {
	public string name;
	public float score;
	public int rank;

	public LeaderboardItemModel() {}

	public LeaderboardItemModel(string n, float s, int r) {
		name = n;
		score = s;
		rank = r;
	}
}
