// Stand-in for the job server's codes of the member's own page and options: tp1050 (the MY tab), tp1052 (logout), tp1053 (member options), tp1060 (today's message), tp1070 (the card collection).
using System;
using System.Collections;
using System.Linq;

namespace GameServer {
    public partial class JobServer {
        partial void MyOptionJobs(string dataDir) {
            ArrayList cards = (ArrayList)Data(dataDir, "cards")["cards"];
            ArrayList words = (ArrayList)Data(dataDir, "shop")["words"];
            // The cards of the levels the member has passed, each with the word that passed it.
            ArrayList Cards(Hashtable m) {
                var list = new ArrayList();
                for (int level = 1; level < Convert.ToInt32(m["member_level"]) && level <= words.Count; level++) {
                    Hashtable card = level <= cards.Count ? new Hashtable((Hashtable)cards[level - 1]) : new Hashtable();
                    card["card_level"] = "LEVEL " + level;
                    card["correct_word_dp"] = words[level - 1];
                    list.Add(card);
                }
                return list;
            }
            // Another area's answer, asked as the member (empty when that area is not there).
            Hashtable Ask(string code, Hashtable q) => jobs.TryGetValue(code, out Func<Hashtable, Hashtable> job) ? job(q) : new Hashtable();
            ArrayList List(string code, Hashtable q, string key = "list") => Ask(code, q)[key] as ArrayList ?? new ArrayList();

            jobs["tp1050"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                Hashtable c = Company(S(m, "company_code"));
                Hashtable a = Ok(Pick(m, "member_email", "member_name", "member_point", "member_level"));
                a["member_image"] = S(m, "member_image");
                a["company_name"] = c["company_name"];
                a["homepage_url"] = c["homepage_url"];
                a["today_message"] = TodayMessage(m);
                a["expire_days"] = Math.Max(0, Days(S(m, "expire_date") != "" ? S(m, "expire_date") : S(c, "expire_date")));
                // The gauge: the letter cards held toward the word of the member's level.
                Hashtable shop = Ask("tp1080", q);
                string word = S(shop, "correct_word");
                var held = (shop["list"] as ArrayList ?? new ArrayList()).Cast<Hashtable>().ToDictionary(h => S(h, "card_char"), h => Convert.ToInt32(h["card_count"]));
                a["card_count"] = word.GroupBy(ch => ch.ToString()).Sum(g => Math.Min(g.Count(), held.TryGetValue(g.Key, out int n) ? n : 0));
                a["level_card_count"] = word.Length;
                a["my_card_count"] = Cards(m).Count;
                a["friend_count"] = List("tp2070", q).Count;
                a["my_goods_count"] = ((saved["my_books"] as Hashtable)?[S(m, "member_no")] as ArrayList)?.Count ?? 0;
                Hashtable record = List("tp4102", q, "rank_list").Cast<Hashtable>().FirstOrDefault(r => S(r, "my_yn") == "Y") ?? new Hashtable();
                a["win_count"] = record["win_count"] ?? 0L;
                a["lose_count"] = record["lose_count"] ?? 0L;
                return a;
            };
            // The kept-login token is dropped, so that no later start signs in with it.
            jobs["tp1052"] = q => {
                string token = S(q, "login_token");
                foreach (Hashtable m in members) if (token != "" && S(m, "login_token") == token) m["login_token"] = "";
                loginTokens.Remove(token);
                ((Hashtable)saved["login_tokens"]).Remove(token);
                secureTokens.Remove(S(q, "secure_token"));
                return Ok(new Hashtable());
            };
            // The fields it is sent (game types, tutorial marks, battle invitations, the battle book and service) are saved.
            jobs["tp1053"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                foreach (DictionaryEntry e in q)
                    if ((string)e.Key != "secure_token") ((Hashtable)m["member_option"])[e.Key] = e.Value == null ? "" : e.Value.ToString();
                return Ok(new Hashtable());
            };
            jobs["tp1060"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                if (S(q, "today_message").Trim() == "") return Fail("1060", "Please write a message.");
                m["today_message"] = S(q, "today_message");
                return Ok(new Hashtable());
            };
            jobs["tp1070"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                return Ok(new Hashtable { { "list", Cards(m) } });
            };
        }
    }
}
