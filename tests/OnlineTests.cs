/*
 * Runs the title scene against a LocalServer and stubbed FB and Social services to check the
 * online features. These are the developer message that pays a reward once per id, Facebook login
 * with leaderboard rows, score posting and invites, the Game Center leaderboard pages, and the
 * texture cache that keeps downloads on disk beside a separate md5 file. Host.Reset with the same
 * save folder acts as a restart that keeps saved data, while a fresh subfolder starts from an
 * empty save. Host.Redirect sends the game's service addresses to the local server, and the
 * server's hit counts show which files were fetched again.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// Records the messages a service sends back to its caller.
public class Receiver : MonoBehaviour
{
	/// <summary>
	/// Entries are added in call order, so a test can compare the whole sequence of callbacks at
	/// once.
	/// </summary>
	public readonly List<string> got = new List<string>();
	void OnDone() { got.Add("done"); }
	void OnFail() { got.Add("fail"); }
	void OnUseItem(object item) { got.Add("use " + ((InAppItem)item).name); }
	void OnKill(PlayerControl killer) { got.Add("kill by " + killer.nameID); }
	void OnDie(PlayerControl dead) { got.Add("die " + dead.nameID); }
}

public class DeveloperMessageTests : TestScene
{
	[Fact]
	public void MessageIsShownOncePerIdAndPaysOnceHoweverOftenOkIsTappedBadJsonOrNoServerEndsUnpaid()
	{
		string defaultUrl = Scenes.messageUrl;
		using (LocalServer server = new LocalServer())
		{
			// Scenes.messageUrl is static, so the finally restores it even when an assertion
			// fails, which keeps later tests off the local server.
			try
			{
				Scenes.messageUrl = server.url + "message.json";
				server.Put("message.json", "{\"eventID\":\"7\",\"message\":\"Fifty gold for you\",\"eventValue\":50}");
				StartTitle();
				Host.Frame();
				Assert.True(OnScreen("Message: Fifty gold for you"));
				Assert.True(DataManager.instance.developerMessageInventory.HaveMessage("7"));
				// OK is tapped twice, 0.1 s apart, but the 50 gold must be credited only once:
				// 1000 becomes 1050.
				Tap("MessageOK");
				Host.Run(0.1f);
				Tap("MessageOK");
				Assert.Equal(1050, DataManager.instance.goldAndDiamon.gold);
				Host.Run(0.4f);
				Assert.False(Find("DeveloperMessage") != null);

				// A reset into the same save folder keeps the record of id 7, so the message is
				// neither shown nor paid again.
				Host.Reset(saveFolder);
				StartTitle();
				Host.Frame();
				Assert.False(OnScreen("Message: Fifty gold for you"));
				Host.Run(0.4f);
				Assert.False(Find("DeveloperMessage") != null);
				Assert.Equal(1050, DataManager.instance.goldAndDiamon.gold);

				server.Put("message.json", "{\"eventID\":");
				// A fresh folder starts from 1000 gold. Truncated JSON shows an error text and
				// pays nothing.
				Host.Reset(Path.Combine(saveFolder, "bad json"));
				StartTitle();
				Host.Frame();
				Assert.True(OnScreen("Message: Error:: bad message"));
				Host.Run(0.4f);
				Assert.False(Find("DeveloperMessage") != null);
				Assert.Equal(1000, DataManager.instance.goldAndDiamon.gold);

				// A file the server does not have leaves no dialog at all after 0.4 s.
				Scenes.messageUrl = server.url + "missing.json";
				Host.Reset(Path.Combine(saveFolder, "no server"));
				StartTitle();
				Host.Run(0.4f);
				Assert.False(Find("DeveloperMessage") != null);
				Assert.Equal(1000, DataManager.instance.goldAndDiamon.gold);
			}
			finally { Scenes.messageUrl = defaultUrl; }
		}
	}
}

public class FacebookTests : TestScene
{
	/// <summary>
	/// Each leaderboard row becomes "name score", or "name invite" when its score label is hidden;
	/// invitable friends appear in that second form.
	/// </summary>
	static List<string> Rows()
	{
		List<string> rows = new List<string>();
		foreach (LeaderboadItem row in Find("Rows").GetComponentsInChildren<LeaderboadItem>())
			rows.Add(row.nameLabel.text + " " + (row.scoreLabel.gameObject.activeSelf ? row.scoreLabel.text : "invite"));
		return rows;
	}

	[Fact]
	public void LoginShowsTheScoresMyHighScoreAndInvitableFriendsAndAPostedScoreIsReadBack()
	{
		using (LocalServer server = new LocalServer())
		{
			server.Put("graph/100001/picture", LocalServer.Png(50, 50));
			StartTitle();
			Host.Redirect("http://graph.facebook.com/", server.url + "graph/");
			FB.Scores[FB.Me.id] = 1200;
			FB.Scores["100002"] = 300;

			// A refused login clears isConnectedFB even though it was set to true beforehand, and
			// no leaderboard opens.
			FB.Refuse = true;
			DataManager.instance.isConnectedFB = true;
			Send("FBLogin", "OnClick");
			Host.Run(0.2f);
			Assert.False(DataManager.instance.isConnectedFB);
			Assert.False(Find("Leaderboard") != null);

			FB.Refuse = false;
			Send("FBLogin", "OnClick");
			Host.Run(0.6f);
			Assert.True(DataManager.instance.isConnectedFB);
			// Friends with scores come first, then friends without a score as invite rows. The
			// stored 1200 also becomes the local high score.
			Assert.Equal(new[] { "Local Player 1,200", "Ann Friend 300", "Ann Friend invite", "Bob Friend invite" }, Rows());
			Assert.Equal(1200, DataManager.instance.highScore);
			Assert.Equal("1,200", Find("Me").GetComponent<LeaderboadItem>().scoreLabel.text);
			// The picture comes from the redirected graph address, so its width matches the
			// 50-pixel image put on the server.
			Assert.Equal(50, Find("Rows").GetComponentInChildren<LeaderboadItem>().pictureTexture.mainTexture.width);

			Send("Invite", "OnClick");
			Assert.Equal(new[] { "token_100002" }, FB.AppRequests);

			// Reopening the leaderboard after posting 5000 must read the new score back.
			AbFacebookManager.instance.PostScore(Find("FBLogin"), 5000, "OnPostScoreCompleted", "OnPostScoreFailed");
			Host.Run(0.1f);
			Find("Title").GetComponent<TitleControl>().ShowLeaderboard();
			Host.Run(0.3f);
			Assert.Contains("Local Player 5,000", Rows());

			Send("FanPage", "OnClick");
			Assert.Contains("OpenURL https://www.facebook.com/ExampleFanPage", Host.Logs);
		}
	}

	[Fact]
	public void ScoreIsPostedOnlyWithThePublishPermissionElseItFailsALoginWhenLoggedInCompletesAndCancelledOrErrorInvitesFail()
	{
		StartTitle();
		GameObject caller = new GameObject("caller");
		Receiver receiver = caller.AddComponent<Receiver>();
		// Without publish_actions, the post calls OnFail, stores nothing and returns the manager
		// to WAITING_FOR_REQUEST.
		FB.GrantedPermissions.Remove("publish_actions");
		AbFacebookManager.instance.PostScore(caller, 10, "OnDone", "OnFail");
		Host.Run(0.2f);
		Assert.Empty(FB.Scores);
		Assert.Equal(new[] { "fail" }, receiver.got);
		Assert.Equal(FACEBOOK_STATE.WAITING_FOR_REQUEST, AbFacebookManager.instance.currentState);

		Host.Reset(saveFolder);
		StartTitle();
		caller = new GameObject("caller");
		receiver = caller.AddComponent<Receiver>();
		AbFacebookManager.instance.PostScore(caller, 10, "OnDone", "OnFail");
		Host.Run(0.2f);
		Assert.Equal(10, FB.Scores[FB.Me.id]);
		// Calling Login while already logged in completes at once and gives a second "done".
		AbFacebookManager.instance.Login(caller, "OnDone", "OnFail");
		Host.Run(0.1f);
		Assert.Equal(new[] { "done", "done" }, receiver.got);

		receiver.got.Clear();
		AbFacebookManager.instance.InviteFriends(caller, new[] { "token_100002" }, "OnDone", "OnFail");
		// Of the three invites, only the first reaches AppRequests; the cancelled dialog and the
		// refusal each call OnFail.
		FB.CancelDialogs = true;
		AbFacebookManager.instance.InviteFriends(caller, new[] { "token_100003" }, "OnDone", "OnFail");
		FB.CancelDialogs = false;
		FB.Refuse = true;
		AbFacebookManager.instance.InviteFriends(caller, new[] { "token_100003" }, "OnDone", "OnFail");
		Assert.Equal(new[] { "done", "fail", "fail" }, receiver.got);
		Assert.Equal(new[] { "token_100002" }, FB.AppRequests);
	}
}

public class GameCenterTests : TestScene
{
	[Fact]
	public void TitleLeaderboardShowsTheReportedScoresRankedOrEndsWithNone()
	{
		StartTitle();
		GameCenterController gameCenter = NativeSingleton.instance.gameCenterController;
		Assert.True(gameCenter.isAuthenticate);

		// With no scores reported, the request ends with no Scores list after 10.5 s.
		Send("Title", "OnLeaderboardShow");
		Host.Run(10.5f);
		Assert.False(Find("Scores") != null);

		for (int i = 1; i <= 12; i++) Social.ReportScore("player" + i, i * 100, "score");
		// Scores 100 to 1200 plus the local 650 sort to 1200, 1100, 1000, 900, 800, 700, 650. The
		// local entry, named "0", is therefore row index 6, and only ten rows are shown.
		gameCenter.ReportScoreAndWave(650, 4);
		Send("Title", "OnLeaderboardShow");
		Host.Run(10.1f);
		LeaderboardItemView[] rows = Find("Scores").GetComponentsInChildren<LeaderboardItemView>();
		Assert.Equal(10, rows.Length);
		Assert.Equal("player12", rows[0].label_name.text);
		Assert.Equal("1,200", rows[0].label_score.text);
		Assert.Equal("1", rows[0].label_rank.text);
		Assert.Equal("0", rows[6].label_name.text);
		Assert.Equal("650", rows[6].label_score.text);
	}

	[Fact]
	public void LeaderboardIsReadAroundTheLocalRankOnceItIsKnown()
	{
		StartTitle();
		GameCenterController gameCenter = NativeSingleton.instance.gameCenterController;
		for (int i = 1; i <= 40; i++) Social.ReportScore("player" + i, i * 100, "score");
		gameCenter.ReportScoreAndWave(1150, 1);
		// The first read comes before the local rank is known, so it returns the top ten starting
		// at rank 1.
		gameCenter.FeedLocalLeaderboard();
		Assert.Equal(1, gameCenter.list_localScore[0].rank);
		Assert.Equal(10, gameCenter.list_localScore.Count);
		// The local 1150 is beaten by 29 scores (1200 to 4000), so it ranks 30th. The second read
		// starts at rank 25, whose score is 4000 - 24 * 100 = 1600.
		gameCenter.FeedLocalLeaderboard();
		Assert.Equal(25, gameCenter.list_localScore[0].rank);
		Assert.Equal(4000f - 2400f, gameCenter.list_localScore[0].score);
	}
}

public class TextureCacheTests : TestScene
{
	string CachePath(string file) { return Path.Combine(saveFolder, "Cache", file); }

	/// <summary>
	/// Acts as a restart: the same save folder keeps the Cache folder, texture requests go to the
	/// local server, and the title runs long enough to load the banner.
	/// </summary>
	void Title(LocalServer server)
	{
		Host.Reset(saveFolder);
		Host.Redirect("https://cdn.example/Textures/", server.url + "Textures/");
		StartTitle();
		Host.Run(0.1f);
	}

	static Texture Banner() { return Find("Banner").GetComponent<Renderer>().material.mainTexture; }

	[Fact]
	public void TextureIsDownloadedKeptShownFromDiskReplacedOnANewMd5AndSweptWhenUnused()
	{
		using (LocalServer server = new LocalServer())
		{
			server.Put("Textures/banner.png", LocalServer.Png(4, 2));
			server.Put("Textures/banner.png.md5", "v1");
			Title(server);
			Assert.Equal(4, Banner().width);
			Assert.True(File.Exists(CachePath("banner.png")));
			Assert.Equal("v1", File.ReadAllText(CachePath("banner.png.md5")));

			// On the second run only the md5 is fetched again. It matches, so the png is read from
			// disk and its hit count stays at 1.
			Title(server);
			Assert.Equal(4, Banner().width);
			Assert.Equal(1, server.Hits("Textures/banner.png"));
			Assert.Equal(2, server.Hits("Textures/banner.png.md5"));

			server.Put("Textures/banner.png", LocalServer.Png(8, 8));
			server.Put("Textures/banner.png.md5", "v2");
			// A changed md5 forces a second png download and overwrites the stored md5.
			Title(server);
			Assert.Equal(8, Banner().width);
			Assert.Equal(2, server.Hits("Textures/banner.png"));
			Assert.Equal("v2", File.ReadAllText(CachePath("banner.png.md5")));

			// Once nothing shows the banner, the texture is unloaded within 5 s and the unload is
			// logged.
			Object.Destroy(Find("Banner"));
			Host.Run(5f);
			Assert.Contains("Unload Texture:https://cdn.example/Textures/banner.png", Host.Logs);

			server.Put("Textures/banner.png", LocalServer.Png(16, 16));
			server.Put("Textures/banner.png.md5", "v3");
			GameObject status;
			// PreLoadCacheTexture fetches without a renderer and writes the new md5 and bytes to
			// the cache.
			TextureCacheLoader.instance.PreLoadCacheTexture("banner.png", out status);
			Host.Run(0.1f);
			Assert.True(status.GetComponent<LoadAssetStatus>().isLoadComplete);
			Assert.Equal("v3", File.ReadAllText(CachePath("banner.png.md5")));
			Assert.Equal(LocalServer.Png(16, 16), File.ReadAllBytes(CachePath("banner.png")));
		}
	}

	[Fact]
	public void FailedDownloadIsRetriedOnTheNextRequestAndNextRunAndAnUnreachableServerKeepsTheDiskCopy()
	{
		using (LocalServer server = new LocalServer())
		{
			Title(server);
			GameObject status;
			GameObject target = new GameObject("target");
			Renderer renderer = target.AddComponent<MeshRenderer>();
			// A failed download leaves the status incomplete and the renderer without a material.
			// The next request retries and succeeds.
			TextureCacheLoader.instance.LoadCacheTexture("missing.png", renderer, out status);
			Host.Run(0.2f);
			Assert.False(status.GetComponent<LoadAssetStatus>().isLoadComplete);
			Assert.Null(renderer.sharedMaterial);
			server.Put("Textures/missing.png", LocalServer.Png(2, 2));
			TextureCacheLoader.instance.LoadCacheTexture("missing.png", renderer, out status);
			Host.Run(0.2f);
			Assert.True(status.GetComponent<LoadAssetStatus>().isLoadComplete);
			Assert.Equal(2, renderer.material.mainTexture.width);

			server.Put("Textures/banner.png", LocalServer.Png(4, 2));
			server.Put("Textures/banner.png.md5", "v1");
			Title(server);
			// A new md5 whose png is missing keeps the 4-wide disk copy. The png is fetched on the
			// following run, and an empty server still leaves the 8-wide copy in use.
			server.files.Remove("Textures/banner.png");
			server.Put("Textures/banner.png.md5", "v2");
			Title(server);
			Assert.Equal(4, Banner().width);
			server.Put("Textures/banner.png", LocalServer.Png(8, 8));
			Title(server);
			Assert.Equal(8, Banner().width);
			server.files.Clear();
			Title(server);
			Assert.Equal(8, Banner().width);
		}
	}
}
