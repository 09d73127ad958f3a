// Plain stand-in for the Facebook SDK for Unity (a sign-in service): it logs in a local user and a
// small local graph answers the calls the code makes (me, permissions, the scores that were posted,
// invitable friends, app requests, feed, pay) with the graph's JSON. A test can make it refuse.
using System.Collections.Generic;
using Facebook;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();
}

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }
	public FBResult(string text, string error = null) { Text = text; Error = error; }
}

public static class FB
{
	public class LocalUser
	{
		public string id, name;
		public LocalUser(string id, string name) { this.id = id; this.name = name; }
	}

	public sealed class CanvasApi
	{
		public void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null,
			string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate callback = null)
		{
			// Pay opens no dialog here and answers at once with a failed payment, while the SDK
			// opens Facebook's pay dialog.
			Answer(callback, JsonConvert.SerializeObject(new { payment_id = 1, amount = "0", currency = "USD", quantity = quantity.ToString(), status = "failed" }), true);
		}
	}

	public static string AppId { get { return "000000000000000"; } }
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static readonly CanvasApi Canvas = new CanvasApi();
	// The local graph: the signed-in user, the friends who can be invited, the scores that were posted.
	public static LocalUser Me = new LocalUser("100001", "Local Player");
	public static readonly List<LocalUser> InvitableFriends = new List<LocalUser>();
	public static readonly Dictionary<string, int> Scores = new Dictionary<string, int>();
	public static readonly List<string> AppRequests = new List<string>();
	public static readonly List<string> GrantedPermissions = new List<string>();
	// Set by a test: every call is refused, or the user cancels every dialog.
	public static bool Refuse, CancelDialogs;

	static FB() { Reset(); Host.OnReset(Reset); }
	static void Reset()
	{
		IsInitialized = IsLoggedIn = Refuse = CancelDialogs = false;
		InvitableFriends.Clear(); Scores.Clear(); AppRequests.Clear();
		GrantedPermissions.Clear();
		GrantedPermissions.AddRange(new[] { "email", "user_friends", "publish_actions" });
	}

	// A refused graph call answers an error; a refused dialog answers its error code in the text.
	static void Answer(FacebookDelegate callback, string text, bool dialog = false)
	{
		if (callback == null) return;
		if (Refuse) callback(dialog ? new FBResult("{\"error_code\":\"4201\",\"error_message\":\"refused\"}") : new FBResult("{\"error\":{\"message\":\"refused\"}}", "refused"));
		else callback(new FBResult(dialog && CancelDialogs ? "{\"cancelled\":true}" : text));
	}

	static string Picture(string id) { return "http://graph.facebook.com/" + id + "/picture?type=square"; }

	/// <summary>
	/// Init finishes and calls back before it returns, while the SDK's Init calls back only once
	/// its setup completes.
	/// </summary>
	public static void Init(InitDelegate onInitComplete) { IsInitialized = true; if (onInitComplete != null) onInitComplete(); }
	public static void Login(string scope, FacebookDelegate callback = null)
	{
		// No login dialog is shown: scope is ignored, and the granted permissions stay the three
		// that Reset sets, while the SDK asks the user for the permissions named in scope.
		IsLoggedIn = !Refuse;
		Answer(callback, JsonConvert.SerializeObject(new { is_logged_in = IsLoggedIn, user_id = Me.id }));
	}
	public static void Logout() { IsLoggedIn = false; }

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		string path = query.TrimStart('/');
		string fields = path.Contains("?") ? path.Substring(path.IndexOf('?') + 1) : string.Empty;
		path = path.Contains("?") ? path.Substring(0, path.IndexOf('?')) : path;
		object answer;
		if (path == "me/scores" && method == HttpMethod.POST)
		{
			Scores[Me.id] = int.Parse(formData["score"]);
			answer = true;
		}
		else if (path == "me/scores" || path == AppId + "/scores")
		{
			List<object> rows = new List<object>();
			List<KeyValuePair<string, int>> sorted = new List<KeyValuePair<string, int>>(Scores);
			sorted.Sort((a, b) => b.Value.CompareTo(a.Value));
			foreach (KeyValuePair<string, int> s in sorted)
				if (path == AppId + "/scores" || s.Key == Me.id)
					rows.Add(new { user = new { id = s.Key, name = NameOf(s.Key) }, score = s.Value, application = new { id = AppId, name = "app" } });
			answer = new { data = rows };
		}
		else if (path == "me/invitable_friends")
		{
			List<object> rows = new List<object>();
			foreach (LocalUser f in InvitableFriends) rows.Add(new { id = "token_" + f.id, name = f.name, picture = new { data = new { url = Picture(f.id) } } });
			answer = new { data = rows };
		}
		else if (path == "me" && fields.Contains("permissions"))
		{
			List<object> rows = new List<object>();
			foreach (string p in GrantedPermissions) rows.Add(new { permission = p, status = "granted" });
			answer = new { id = Me.id, permissions = new { data = rows } };
		}
		else if (path == "me")
		{
			answer = new { id = Me.id, name = Me.name, first_name = Me.name.Split(' ')[0], email = Me.id + "@example.invalid", picture = new { data = new { url = Picture(Me.id) } } };
		}
		else
		{
			// Any other path answers with null text and no error, while the Graph API answers with
			// the node asked for or with an error.
			Answer(callback, null);
			return;
		}
		Answer(callback, JsonConvert.SerializeObject(answer));
	}

	static string NameOf(string id)
	{
		if (id == Me.id) return Me.name;
		foreach (LocalUser f in InvitableFriends) if (f.id == id) return f.name;
		return id;
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		if (!Refuse && !CancelDialogs) AppRequests.AddRange(to ?? new string[0]);
		Answer(callback, JsonConvert.SerializeObject(new { request = "1", to = to ?? new string[0] }), true);
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Answer(callback, JsonConvert.SerializeObject(new { id = Me.id + "_1" }), true);
	}
}
