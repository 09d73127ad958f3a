/*
 * Drives the character select screen. Swipes or Fire1/Fire2 cycle the focus through list_player;
 * each change moves the camera to the object named after the character plus _Cam and broadcasts
 * OnFocusPlayer with its nameID. Fire3 picks the focused character, locks input and plays its
 * first special. After delayToGamePlay it stores the nameID as the Character custom player
 * property and loads the gameplay scene. Without a connection and a room, Awake loads the start
 * scene instead.
 */
using UnityEngine;
using System.Collections;

public class SelectCharControl : MonoBehaviour {
	
	public TweenCamera tweenCam;
	
	public PlayerControl[] list_player;
	
	int focusIndex;
	
	bool isSelectChar = false;
	
	public float delayToGamePlay = 4;
	
	string selectCharNameID = "NONE";
	
	void Awake()
	{
		if (!PhotonNetwork.connected || PhotonNetwork.room == null)
        {           
            Debug.LogWarning("WORNING:: reload start scene");	
            Application.LoadLevel("1_BeginScene");
			return;
        }
	}
	
	void OnEnable()
	{
		Debug.Log("Registering finger gesture events from C# script");
		FingerGestures.OnSwipe += OnSwipe;
	}
	
	void OnDisable()
	{
		FingerGestures.OnSwipe -= OnSwipe;
	}
	
	void Start () {
		
		string lastChar = string.Empty;
		PlayerSelecterManager selecter = this.GetComponent<PlayerSelecterManager>();
		if(selecter != null)
		{
			lastChar = selecter.selectChar;
		}
		
		tweenCam.FocusToCamera(tweenCam.cameraIndex);
		FocusPlayer(0);
	}
	
	void OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
	{
		if(!isSelectChar)
		{
			// A right swipe goes back and a left swipe goes forward.
			if(direction == FingerGestures.SwipeDirection.Right)
			{
				FocusPrePlayer();
			}
			else if(direction == FingerGestures.SwipeDirection.Left)
			{
				FocusNextPlayer();
			}
		}
	}
	
	void Update () {
	
		if(! isSelectChar)
		{
			if(Input.GetButtonDown("Fire1"))
			{
				FocusNextPlayer();
			}
			else if(Input.GetButtonDown("Fire2"))
			{
				FocusPrePlayer();
			}
			else if(Input.GetButtonDown("Fire3"))
			{
				this.PickCharacter();
			}
		}
	}
	
	void PickCharacter()
	{
		SelectCharacter(focusIndex);
		isSelectChar = true;
		StartCoroutine(ToGamePlayLevel());
	}
	
	void FocusPlayer(int index)
	{
		focusIndex = index;
		
		tweenCam.FocusToCamera(list_player[focusIndex].name + "_Cam");
		
		selectCharNameID = list_player[focusIndex].nameID;
		SendMessage("OnFocusPlayer", selectCharNameID);
		
	}
	
	void FocusNextPlayer()
	{
		focusIndex ++;
		// Wraps past the end: with 6 characters, index 5 moves to 0.
		focusIndex %= list_player.Length;
		FocusPlayer(focusIndex);
	}
	
	void FocusPrePlayer()
	{
		focusIndex --;
		// Wraps below zero to the last entry.
		if(focusIndex < 0)
		{
			focusIndex = list_player.Length - 1;
		}
		FocusPlayer(focusIndex);
	}
	
	void SelectCharacter(int index)
	{
		Debug.Log("select "+list_player[index].name);
		
		list_player[index].DoSpecial(0);
	}
	
	IEnumerator ToGamePlayLevel()
	{
		yield return new WaitForSeconds(this.delayToGamePlay);
		
		// The property is set before the level load, so it is already on the player when the
		// gameplay scene starts.
		Hashtable playerProp = new Hashtable();
		playerProp.Add("Character", this.selectCharNameID);
		PhotonNetwork.player.SetCustomProperties(playerProp);
		
		Application.LoadLevel("4_Gameplay");
	}
}
