/*
 * Counts kills of three character indices toward quest goals and draws each as cur/goal.
 * AllQuestClear reports true when every goal is either met or unset.
 */
using UnityEngine;

[System.Serializable]
public class RequestAmount
{
	[System.NonSerialized]
	public int cur;
	public int goal = -1; /*<0 = don't need to request*/
	public bool success
	{
		get
		{
			bool s = false;
			// A negative goal means there is no requirement, so it succeeds at once. A goal of 5
			// needs cur to be at least 5.
			if(goal < 0 || cur >= goal)
			{
				s = true;
			}
			return s;
		}
	}
}

public class QuestManager : MonoBehaviour {

	public RequestAmount baltonToKill;
	public RequestAmount eleckingToKill;
	public RequestAmount aceKillerToKill;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnGUI()
	{
		GUI.Box(new Rect(0, 50, 100, 30), baltonToKill.cur+"/"+baltonToKill.goal);
		GUI.Box(new Rect(0, 100, 100, 30), eleckingToKill.cur+"/"+eleckingToKill.goal);
		GUI.Box(new Rect(0, 150, 100, 30), aceKillerToKill.cur+"/"+aceKillerToKill.goal);
	}
	
	void OnCharDie(int charIndex)
	{
		// Indices 7, 8 and 9 map to the three counters in order; any other index is ignored.
		if(charIndex == 7){
			baltonToKill.cur++;
		}
		
		if(charIndex == 8){
			eleckingToKill.cur++;
		}
		
		if(charIndex == 9){
			aceKillerToKill.cur++;
		}
	}
	
	public bool AllQuestClear()
	{
		return baltonToKill.success && eleckingToKill.success && aceKillerToKill.success;
	}
}
