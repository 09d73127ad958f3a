/*
 * Runs the title screen as a string state machine that moves LEADERBOARD, STORE, SHOP, GAME, then
 * LOADING. Update detects a state change by comparing state with lastState, runs that state's
 * entry actions once and times the state in stateTime. The Go button only sets isGoClick, which
 * the current state reads in the next Update before it is cleared. Shop panels open through
 * message handlers that activate a panel, refresh the shop with UpdateUI and forward an
 * OnTriggerMessage named after the event to this object.
 */
using System.Collections;
using UnityEngine;

public class TitleControl : MonoBehaviour
{
    public GameObject page_logo;
    public GameObject page_shop;
    public GameObject panel_shop;
    public GameObject panel_upgrade;
    public GameObject panel_changeChar;
    public GameObject panel_purchaseGold;
    public GameObject panel_purchaseDiamon;
    public GameObject panel_diagGold;
    public GameObject panel_diagDiamon;
    public GameObject panel_loading;
    public GameObject panel_staminaShop;

    public GameObject button_facebook;
    public GameObject button_fbLogin;


    public GameObject nativeUIContainer;
    public LeaderboardUIControl panel_leaderboard;

    public LeaderboardController leaderboard;

    public AudioSource bgm;

    /// <summary>
    /// Empty at start, so the first Update sees a change and runs the LEADERBOARD entry actions.
    /// </summary>
    private string lastState = string.Empty;
    private string state = "LEADERBOARD";
    /// <summary>
    /// Seconds in the current state; zero on the first frame of each state.
    /// </summary>
    private float stateTime;
    /// <summary>
    /// Cleared at the end of every Update, so a click arriving in STORE or GAME is dropped.
    /// </summary>
    private bool isGoClick = false;


    /// <summary>
    /// Takes effect next frame: Update compares state with lastState at its start, so the new
    /// state's entry actions run then.
    /// </summary>
    private void ChangeState(string newState)
    {
        state = newState;
    }

    void Awake()
    {
        // The title screen requires a Photon room; without one it reloads the start scene and
        // skips the rest of setup.
        if (!PhotonNetwork.connected || PhotonNetwork.room == null)
        {
            Debug.LogWarning("WORNING:: reload start scene");
            Application.LoadLevel("1_BeginScene");
            return;
        }
        // Hands the container to NativeSingleton, which builds its loader and confirm widgets.
        MonoSingleton<NativeSingleton>.instance.nativeUIContainer = this.nativeUIContainer;
        this.page_shop.SetActive(false);

        // Analytics failures are swallowed so they cannot stop the title screen from setting up.
        try
        {
            MonoSingleton<NativeSingleton>.instance.googleAnalytics.LogScreen("Title");
        }
        catch { }
    }

    void Update()
    {
        bool firstInState = false;
        stateTime += Time.deltaTime;
        // The time is added before this check, so the reset leaves stateTime at 0 on a state's
        // first frame.
        if (lastState != state)
        {
            firstInState = true;
            lastState = state;
            stateTime = 0;
        }

        switch (state)
        {
            case "LEADERBOARD":
                {
                    if (firstInState)
                    {
                        this.page_logo.SetActive(true);
                        SendMessage("OnTriggerMessage", "OnGoToLogo");
                        // The leaderboard is shown only for a Facebook-connected player; otherwise
                        // it is hidden.
                        if (MonoSingleton<DataManager>.instance.isConnectedFB)
                        {
                            ShowLeaderboard();
                        }
                        else
                        {
                            this.leaderboard.gameObject.SetActive(false);
                        }
                    }

                    if (this.isGoClick)
                    {
                        this.leaderboard.gameObject.SetActive(false);
                        this.button_fbLogin.SetActive(false);
                        SendMessage("OnTriggerMessage", "OnGoToLogoDone");
                        ChangeState("STORE");
                    }
                    break;
                }
            case "STORE":
                {
                    if (firstInState)
                    {
                        // Connecting starts on entry; the state then polls isConnected each frame
                        // and stays here while the store is not connected.
                        MonoSingleton<StoreManager>.instance.ConnectStore();
                    }

                    if (MonoSingleton<StoreManager>.instance.isConnected)
                    {
                        ChangeState("SHOP");
                    }

                    break;
                }
            case "SHOP":
                {
                    if (firstInState)
                    {
                        this.page_shop.SetActive(true);

                        // All shop panels start hidden; OnCharacterSelectShow then opens only the
                        // character panel.
                        this.button_facebook.SetActive(false);
                        this.panel_changeChar.SetActive(false);
                        this.panel_purchaseGold.SetActive(false);
                        this.panel_purchaseDiamon.SetActive(false);
                        this.panel_diagGold.SetActive(false);
                        this.panel_diagDiamon.SetActive(false);
                        this.panel_loading.SetActive(false);
                        this.panel_staminaShop.SetActive(false);

                        this.page_shop.BroadcastMessage("UpdateUI");
                        SendMessage("OnTriggerMessage", "OnGoToShop");
                        OnCharacterSelectShow();
                    }

                    if(this.isGoClick)
                    {
                        // With 1 stamina a click spends it and starts the game; with 0 the stamina
                        // shop opens and the state stays SHOP.
                        if(MonoSingleton<DataManager>.instance.staminaManager.currentStamina <= 0)
                        {
                            OnStaminaShopShow();
                        }else
                        {
                            MonoSingleton<DataManager>.instance.staminaManager.AddStamina(-1);
                            SendMessage("OnTriggerMessage", "OnShopDone");
                            ChangeState("GAME");
                        }
                    }

                    break;
                }
            case "GAME":
                {
                    if (firstInState)
                    {
                        this.panel_loading.SetActive(true);
                        SendMessage("OnTriggerMessage", "OnGoToGame");
                        // At 1.6 the fade steps every 0.16 s, from 0.9 down to 0.1.
                        StartCoroutine(FadeBgm(1.6f));
                        MasterAudio.PlaySound("Sfx_evbelio_roar");
                    }

                    // Waits 2 s after entry, longer than the 1.44 s fade, before loading.
                    if (stateTime >= 2)
                    {
                        // Publishes the chosen character on the local Photon player as custom
                        // properties, which Photon shares with the room.
                        Hashtable customProperties = new Hashtable();
                        customProperties.Add("Character", MonoSingleton<DataManager>.instance.charInventory.lastUseChar);
                        PhotonNetwork.player.SetCustomProperties(customProperties);
                        Application.LoadLevel("4_Gameplay");
                        // LOADING has no case, so after this only the timers advance until the
                        // scene changes.
                        ChangeState("LOADING");
                    }

                    break;
                }
        }

        // One click is read for one frame only.
        isGoClick = false;

    }

    /// <summary>
    /// Also hides the Facebook login button once the leaderboard is up.
    /// </summary>
    public void ShowLeaderboard()
    {
        this.leaderboard.gameObject.SetActive(true);
        this.leaderboard.Init();
        button_fbLogin.SetActive(false);
    }

    /// <summary>
    /// Lowers volume in nine steps from 0.9 to 0.1, waiting duration/10 after each; e.g. 1 s gives
    /// 0.1 s steps, 0.9 s in all, ending at 0.1, not 0.
    /// </summary>
    IEnumerator FadeBgm(float duration = 1)
    {
        float delayTime = duration/10;
        for(var i=9;i>0;i--)
        {
            this.bgm.volume = i * 0.1f;
            yield return new WaitForSeconds(delayTime);
        }
    }

    /// <summary>
    /// Go button handler; Update acts on it next frame.
    /// </summary>
    void OnGoClick()
    {
        this.isGoClick = true;
    }


    void OnLeaderboardShow()
    {
        this.panel_leaderboard.ShowScore();
        SendMessage("OnTriggerMessage", "OnLeaderboardShow");
    }

    void OnLeaderboardDone()
    {
        SendMessage("OnTriggerMessage", "OnLeaderboardDone");
    }

    /// <summary>
    /// Show handlers activate their panel, refresh the shop and forward their own name as a trigger
    /// message.
    /// </summary>
    void OnCharacterSelectShow()
    {
        this.panel_changeChar.SetActive(true);
        this.page_shop.BroadcastMessage("UpdateUI");
        SendMessage("OnTriggerMessage", "OnCharacterSelectShow");
    }

    /// <summary>
    /// Done handlers only refresh and forward; they do not deactivate a panel here.
    /// </summary>
    void OnSelectCharacterDone()
    {
        page_shop.BroadcastMessage("UpdateUI");
        SendMessage("OnTriggerMessage", "OnSelectCharacterDone");
    }

    void OnPurchaseGoldShow()
    {
        this.panel_purchaseGold.SetActive(true);
        this.page_shop.BroadcastMessage("UpdateUI");
        SendMessage("OnTriggerMessage", "OnPurchaseGoldShow");
    }

    void OnPurchaseGoldDone()
    {
        page_shop.BroadcastMessage("UpdateUI");
        SendMessage("OnTriggerMessage", "OnPurchaseGoldDone");
    }

    void OnPurchaseDiamonShow()
    {
        this.panel_purchaseDiamon.SetActive(true);
        this.page_shop.BroadcastMessage("UpdateUI");
        SendMessage("OnTriggerMessage", "OnPurchaseDiamonShow");
    }

    void OnPurchaseDiamonDone()
    {
        this.page_shop.BroadcastMessage("UpdateUI");
        SendMessage("OnTriggerMessage", "OnPurchaseDiamonDone");
    }

    /// <summary>
    /// Dialog panels open without the UpdateUI broadcast the shop panels use.
    /// </summary>
    void OnGoldDiagShow()
    {
        this.panel_diagGold.SetActive(true);
        SendMessage("OnTriggerMessage", "OnGoldDiagShow");
    }

    void OnGoldDiagDone()
    {
        SendMessage("OnTriggerMessage", "OnGoldDiagDone");
    }

    void OnDiamonDiagShow()
    {
        this.panel_diagDiamon.SetActive(true);
        SendMessage("OnTriggerMessage", "OnDiamonDiagShow");
    }

    void OnDiamonDiagDone()
    {
        SendMessage("OnTriggerMessage", "OnDiamonDiagDone");
    }

    void OnStaminaShopShow()
    {
        this.panel_staminaShop.SetActive(true);
        SendMessage("OnTriggerMessage", "OnStaminaShopShow");
    }

    void OnStaminaShopDone()
    {
        SendMessage("OnTriggerMessage", "OnStaminaShopDone");
    }
}
