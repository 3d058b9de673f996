/*
 * Tests the game's helpers after Start without going through its screens. It covers row prefabs
 * fed hashtables by BroadcastMessage and WWWRetry requests driven to completion by a coroutine. It
 * also covers JSON parsing and the typed Hashtable lookups. Sent returns the fields of every
 * request of a job code the test server received, in order, so a test can count retries and check
 * what was posted.
 */
using System.Collections;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The game's own rules under the start: requests, their retry, JSON answers, typed lookups, what rows show.</summary>
	public class RuleTests : GameTest
	{
		/// <summary>
		/// An empty MonoBehaviour that only gives the test an object able to start a coroutine.
		/// </summary>
		class Runner : MonoBehaviour { }

		Hashtable[] Sent(string job)
		{
			// The lock guards Received while the server may add to it.
			lock (GamePlayer.Servers.Job.Received)
				return GamePlayer.Servers.Job.Received.Where(r => r.Key == job).Select(r => r.Value).ToArray();
		}

		WWWRetry Request(string job, Hashtable args)
		{
			Start();
			var retry = new WWWRetry(WWWFactory.create(job, args), job, args);
			bool done = false;
			// WWWFactory.isResult runs inside Then, which raises done when it ends; running the
			// engine until then leaves the returned WWWRetry in its final state.
			new GameObject("runner").AddComponent<Runner>().StartCoroutine(Then(WWWFactory.isResult(retry), () => done = true));
			RunUntil(() => done, "the request");
			return retry;
		}

		static IEnumerator Then(IEnumerator routine, System.Action after)
		{
			// Yielding an IEnumerator runs it as a nested coroutine, so after is called only once
			// it has finished.
			yield return routine;
			after();
		}

		[Fact]
		public void RowsFormatDatesEmailsAndNumbersAndTakePicturesFromAFileOrTheServer()
		{
			Start();
			string file = System.IO.Path.Combine(DataDir, "photo.png");
			// Writes the picture's bytes to a file in the data directory, which the row loads by
			// path further down.
			System.IO.File.WriteAllBytes(file, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAADCAYAAAC56t6BAAAAC0lEQVR4nGNgwAkAABsAAco8Sg0AAAAASUVORK5CYII="));
			GameObject notice = (GameObject)Object.Instantiate(Resources.Load("Prefabs/NoticeItem"));
			notice.BroadcastMessage("LoadText", new Hashtable { { "article_title", "Hello" }, { "notice_start_dtime", "20261201093000" } });
			// Notice rows turn a yyyyMMddHHmmss stamp into a year.month.day date with dots.
			Assert.Equal("2026.12.01", notice.transform.Find("Date").GetComponent<UILabel>().text);
			GameObject row = (GameObject)Object.Instantiate(Resources.Load("Prefabs/LastWeekRankingItem"));
			var ht = new Hashtable { { "rank", "12" }, { "member_email", "a@example.com" }, { "score", 1234567 }, { "member_image", file } };
			// Each message reaches whichever components on the row answer it. The email gets
			// brackets, the score gets thousands commas, and the rank is drawn last digit first.
			foreach (string message in new[] { "LoadNumber", "LoadNumberWithComma", "LoadText", "LoadTextureFromFileOrWWW" }) row.BroadcastMessage(message, ht);
			Assert.Equal(("(a@example.com)", "1,234,567"), (row.transform.Find("EmailLabel").GetComponent<UILabel>().text, row.transform.Find("ScoreLabel").GetComponent<UILabel>().text));
			Assert.Equal(new[] { "ranking_num_2", "ranking_num_1" }, row.transform.Find("RankNumber").GetComponentsInChildren<UISprite>().Select(d => d.spriteName));
			UITexture photo = row.transform.Find("Photo").GetComponent<UITexture>();
			// The picture loads over later frames, so the wait is for the texture to take the
			// file's name.
			RunUntil(() => photo.mainTexture.name == "photo", "the picture");
			Assert.Equal(3, photo.mainTexture.height);
		}

		[Fact]
		public void AFailedRequestIsSentAgainWhileRetriesLastAndTheLastAnswerIsKept()
		{
			WWWRetry retry = Request("tp9999", new Hashtable { { "n", 1 } });
			// The failing job goes out three times, the retry count is spent down to 0, and the
			// last failed WWW with its error is kept.
			Assert.Equal(3, Sent("tp9999").Length);
			Assert.Equal(0, retry.RetryCount);
			Assert.False(string.IsNullOrEmpty(retry.WWW.error));
		}

		[Fact]
		public void AnAnsweredRequestIsSentOnceWithItsFieldsAndTheSessionToken()
		{
			PlayerPrefs.SetString("SECURE_TOKEN", string.Empty);
			PlayerPrefs.SetString("GUEST_SECURE_TOKEN", "guest-token");
			// With the member token empty, the guest token is sent; the nested list and hashtable
			// arrive as JSON.
			WWWRetry retry = Request("tp1040", new Hashtable { { "email", "someone@example.com" }, { "list", new ArrayList { new Hashtable { { "n", 2 } } } } });

			Hashtable sent = Assert.Single(Sent("tp1040"));
			Assert.Equal("someone@example.com", sent["email"]);
			Assert.Equal("guest-token", sent["secure_token"]);
			// The nested number is compared as text.
			Assert.Equal("2", ((Hashtable)((ArrayList)sent["list"])[0])["n"].ToString());
			Assert.Equal("Y", JSonUtils.JSONStringToHashtable(retry.WWW.text)["can_yn"]);
		}

		[Fact]
		public void TheMemberTokenGoesBeforeTheGuestToken()
		{
			PlayerPrefs.SetString("SECURE_TOKEN", "member-token");
			PlayerPrefs.SetString("GUEST_SECURE_TOKEN", "guest-token");
			Request("tp1040", new Hashtable { { "email", "a@example.com" } });
			// When both tokens are set, the member's one is sent.
			Assert.Equal("member-token", Assert.Single(Sent("tp1040"))["secure_token"]);
		}

		[Fact]
		public void JsonAnswersBecomeHashtablesAndArrayListsAndBadTextBecomesNull()
		{
			Hashtable h = JSonUtils.JSONStringToHashtable("{\"a\":{\"b\":[1,\"x\",null]},\"n\":2.5}");
			ArrayList list = (ArrayList)((Hashtable)h["a"])["b"];
			Assert.Equal(new object[] { 1, "x", null }, list.ToArray());
			Assert.Equal("2.5", h["n"].ToString());
			Assert.Null(JSonUtils.JSONStringToHashtable("{\"a\":"));
			// Whole numbers parse as int and 2.5 prints as "2.5". Truncated text and a top-level
			// array both give null instead of throwing.
			Assert.Null(JSonUtils.JSONStringToHashtable("[1,2]"));
		}

		[Fact]
		public void TypedLookupsConvertAndFallBackWithoutThrowing()
		{
			var h = new Hashtable { { "no", 1005 }, { "count", "12" }, { "option", new Hashtable() }, { "empty", null } };
			// get converts to the default's type: the int 1005 with a string default gives "1005",
			// and "12" with an int default gives 12.
			Assert.Equal("1005", h.get("no", string.Empty));
			Assert.Equal(12, h.get("count", 0));
			// A value that cannot convert, or a missing key, gives the default.
			Assert.Equal(7, h.get("option", 7));
			Assert.Equal("d", h.get("missing", "d"));
			// getObject returns a stored null as null and uses the default only for a missing key.
			Assert.Null(h.getObject("empty", "d"));
			Assert.Equal("d", h.getObject("missing", "d"));
		}
	}
}
