// Stand-in for the job server's battles: tp4102 (battle ranking, battle choice, books), tp2076 (every member's online state),
// tp4110 (a member's battle profile), tp4120 (a member's score in a room), tp4130 (a room's final result: the winner, points, both members).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
    public partial class JobServer {
        /// <summary>Whether the member holds a channel on the session server.</summary>
        public Func<string, bool> Online { get; set; }

        /// <summary>Whether the member takes battle invitations (its option battle_invite_yn is not N).</summary>
        public bool Invitable(string memberNo) {
            lock (gate) {
                Hashtable m = members.Cast<Hashtable>().FirstOrDefault(x => S(x, "member_no") == memberNo);
                return m != null && S((Hashtable)m["member_option"], "battle_invite_yn") != "N";
            }
        }

        /// <summary>The session server made a room: its play type (VO, WR2) and members, whose tp4120 scores it then takes.</summary>
        public void RoomMade(string roomId, string playType, string[] memberNos) {
            lock (gate) {
                ((Hashtable)saved["battles"])[roomId] = new Hashtable { { "play_type", playType }, { "members", new ArrayList(memberNos) }, { "results", new Hashtable() } };
                Save();
            }
        }

        // The share of a battle record's games won, in whole percent ("0" with none).
        static string WinPercent(Hashtable r) {
            int win = r == null ? 0 : Convert.ToInt32(r["win_count"]), games = r == null ? 0 : win + Convert.ToInt32(r["lose_count"]);
            return (games == 0 ? 0 : win * 100 / games).ToString();
        }

        partial void BattleLobbyJobs(string dataDir) {
            var data = Data(dataDir, "battle_lobby");
            var records = Kept("battle_records", (ArrayList)data["records"]);
            var battles = Kept("battles", new Hashtable());
            // ON: holds a channel and takes invitations.
            Func<Hashtable, string> state = m => Online != null && Online(S(m, "member_no")) && S((Hashtable)m["member_option"], "battle_invite_yn") != "N" ? "ON" : "OFF";
            Func<string, Hashtable> record = no => records.Cast<Hashtable>().FirstOrDefault(r => S(r, "member_no") == no);
            // The members with a battle record, most wins first, each ranked.
            Func<List<Hashtable>> ranking = () => {
                var rows = new List<Hashtable>();
                foreach (Hashtable r in records) {
                    Hashtable m = members.Cast<Hashtable>().FirstOrDefault(x => S(x, "member_no") == S(r, "member_no"));
                    if (m == null) continue;
                    Hashtable row = Merge(Pick(m, "member_no", "member_name"), r);
                    row["win_percent"] = WinPercent(r);
                    rows.Add(row);
                }
                rows = rows.OrderByDescending(r => Convert.ToInt32(r["win_count"])).ToList();
                for (int i = 0; i < rows.Count; i++) rows[i]["rank"] = (i + 1).ToString();
                return rows;
            };
            // The member's own battle choice (saved in its options) over the data's.
            Func<Hashtable, Hashtable> option = me => {
                var o = new Hashtable((Hashtable)data["battle_option"]);
                foreach (string k in new[] { "battle_chap_serv_type", "battle_goods_code" })
                    if (((Hashtable)me["member_option"]).ContainsKey(k)) o[k] = S((Hashtable)me["member_option"], k);
                return o;
            };
            // A member as the waiting popup and the result show it.
            Func<Hashtable, Hashtable> profile = m => {
                Hashtable row = ranking().FirstOrDefault(r => S(r, "member_no") == S(m, "member_no"))
                    ?? new Hashtable { { "rank", (records.Count + 1).ToString() }, { "win_count", 0L }, { "win_percent", "0" } };
                Hashtable p = Merge(Pick(m, "member_no", "member_name", "member_email", "member_level"), Pick(row, "rank", "win_count", "win_percent"));
                p["member_image"] = S(row, "member_image");
                p["prev_week_medal"] = row["prev_week_medal"] ?? 0L;
                p["company_name"] = S(Company(S(m, "company_code")) ?? new Hashtable(), "company_name");
                p["flag_image"] = string.Format(S(data, "flag_image"), S(m, "country_code"));
                return p;
            };
            jobs["tp4102"] = q => {
                Hashtable me = SessionMember(q);
                if (me == null) return Fail("9001", "Please log in again.");
                var list = new ArrayList();
                foreach (Hashtable row in ranking()) {
                    Hashtable m = members.Cast<Hashtable>().First(x => S(x, "member_no") == S(row, "member_no"));
                    row["my_yn"] = m == me ? "Y" : "N";
                    row["session_state"] = state(m);
                    list.Add(row);
                }
                // The selected book comes first.
                Hashtable o = option(me);
                var goods = new ArrayList(((ArrayList)data["goods_list"]).Cast<Hashtable>().OrderBy(g => S(g, "goods_code") == S(o, "battle_goods_code") ? 0 : 1).ToList());
                return Ok(new Hashtable { { "rank_list", list }, { "battle_option", o }, { "goods_list", goods } });
            };
            jobs["tp2076"] = q => {
                if (SessionMember(q) == null) return Fail("9001", "Please log in again.");
                var list = new ArrayList();
                foreach (Hashtable m in members) list.Add(new Hashtable { { "member_no", m["member_no"] }, { "session_state", state(m) } });
                return Ok(new Hashtable { { "list", list } });
            };
            // tp4110: member_no's profile, and the book it battles with.
            jobs["tp4110"] = q => {
                if (SessionMember(q) == null) return Fail("9001", "Please log in again.");
                Hashtable m = members.Cast<Hashtable>().FirstOrDefault(x => S(x, "member_no") == S(q, "member_no"));
                if (m == null) return Fail("4110", "The member was not found.");
                string book = S(option(m), "battle_goods_code");
                Hashtable goods = ((ArrayList)data["goods_list"]).Cast<Hashtable>().FirstOrDefault(g => S(g, "goods_code") == book) ?? new Hashtable();
                return Ok(new Hashtable { { "rank_info", profile(m) }, { "goods_info", goods } });
            };
            // tp4120: the member's score (and bingo) in a room it was matched in; the last one counts.
            jobs["tp4120"] = q => {
                Hashtable me = SessionMember(q);
                if (me == null) return Fail("9001", "Please log in again.");
                var battle = battles[S(q, "room_id")] as Hashtable;
                if (battle == null || !((ArrayList)battle["members"]).Contains(S(me, "member_no"))) return Fail("4120", "The battle was not found.");
                if (battle.ContainsKey("winner")) return Fail("4121", "The battle is over.");
                ((Hashtable)battle["results"])[S(me, "member_no")] = new Hashtable { { "score", S(q, "score") }, { "bingo_yn", S(q, "bingo_yn") == "Y" ? "Y" : "N" } };
                return Ok(new Hashtable());
            };
            // tp4130: the first asks decides the winner from the scores sent (see Winner) and counts it in both
            // members' records and points; later asks get the same result.
            jobs["tp4130"] = q => {
                Hashtable me = SessionMember(q);
                if (me == null) return Fail("9001", "Please log in again.");
                var battle = battles[S(q, "room_id")] as Hashtable;
                string my = S(me, "member_no");
                if (battle == null || !((ArrayList)battle["members"]).Contains(my)) return Fail("4130", "The battle was not found.");
                var nos = ((ArrayList)battle["members"]).Cast<object>().Select(x => x.ToString()).ToList();
                string other = nos.FirstOrDefault(n => n != my) ?? "";
                var results = (Hashtable)battle["results"];
                if (!battle.ContainsKey("winner")) {
                    string winner = Winner(S(battle, "play_type"), results, nos);
                    battle["winner"] = winner;
                    foreach (string no in nos) {
                        Hashtable r = record(no);
                        if (r == null) records.Add(r = new Hashtable { { "member_no", no }, { "win_count", 0L }, { "lose_count", 0L }, { "hi_score", 0L } });
                        string key = no == winner ? "win_count" : "lose_count";
                        r[key] = Convert.ToInt64(r[key]) + 1;
                        Hashtable m = members.Cast<Hashtable>().FirstOrDefault(x => S(x, "member_no") == no);
                        if (m != null) m["member_point"] = Convert.ToInt64(m["member_point"] ?? 0L) + Convert.ToInt64(((Hashtable)((Hashtable)data["points"])[no == winner ? "win" : "lose"])["add_point"]);
                    }
                }
                Func<string, Hashtable> info = no => {
                    Hashtable m = members.Cast<Hashtable>().FirstOrDefault(x => S(x, "member_no") == no) ?? new Hashtable();
                    Hashtable p = Pick(profile(m), "member_image", "flag_image", "member_name", "company_name", "prev_week_medal");
                    string score = S(results[no] as Hashtable ?? new Hashtable(), "score");
                    p["score"] = score == "" ? "0" : score;
                    return p;
                };
                bool won = S(battle, "winner") == my;
                Hashtable a = Ok(new Hashtable((Hashtable)((Hashtable)data["points"])[won ? "win" : "lose"]));
                a["play_type"] = battle["play_type"];
                a["bingo_yn"] = results.Values.Cast<Hashtable>().Any(r => S(r, "bingo_yn") == "Y") ? "Y" : "N";
                a["win_yn"] = won ? "Y" : "N";
                a["other_win_yn"] = other != "" && S(battle, "winner") == other ? "Y" : "N";
                a["my_rank_info"] = info(my);
                a["other_rank_info"] = info(other);
                return a;
            };
        }

        // The winner's member_no, "" for none: the only member who sent a score (the other left); else in a
        // vocabulary battle a bingo wins, then the higher score; a draw has no winner.
        static string Winner(string playType, Hashtable results, List<string> nos) {
            var sent = nos.Where(n => results.ContainsKey(n)).ToList();
            if (sent.Count == 0) return "";
            if (sent.Count == 1) return sent[0];
            Func<string, int> rank = n => {
                var r = (Hashtable)results[n];
                int score = int.TryParse(S(r, "score"), out int v) ? v : 0;
                return (playType == "VO" && S(r, "bingo_yn") == "Y" ? 1000 : 0) + score;
            };
            int a = rank(sent[0]), b = rank(sent[1]);
            return a == b ? "" : a > b ? sent[0] : sent[1];
        }
    }
}
