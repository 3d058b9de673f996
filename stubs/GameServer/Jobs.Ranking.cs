// Stand-in for the job server's weekly ranking (tp2130) and last week's (tp2120, the Main popup), and the ranked lists they share with the mission medals.
// A battle list's rows (list_type B) also carry win_percent, the member's share of battles won.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
    public partial class JobServer {
        static readonly string[] RankingTypes = { "TS", "VO", "WR", "SP", "LI", "DI", "SVO", "WR2" };

        partial void RankingJobs(string dataDir) {
            foreach (var (code, file) in new[] { ("tp2130", "ranking"), ("tp2120", "last_week_ranking") }) {
                Hashtable data = Data(dataDir, file);
                // list_type A = world, C = the member's campus (company), B = battle; chap_serv_type picks the score.
                jobs[code] = q => {
                    Hashtable me = SessionMember(q);
                    if (me == null) return Fail("9001", "Please log in again.");
                    string list = S(q, "list_type"), type = S(q, "chap_serv_type");
                    if ((list != "A" && list != "B" && list != "C") || Array.IndexOf(RankingTypes, type) < 0) return Fail("2130", "The ranking was not found.");
                    var scores = (Hashtable)data[list == "B" ? "battle" : "scores"];
                    return Ok(new Hashtable { { "list", Ranked(me, "score", m => {
                        var s = scores[S(m, "member_no")] as Hashtable;
                        if (s == null || s[type] == null || (list == "C" && S(m, "company_code") != S(me, "company_code"))) return null;
                        var row = new Hashtable { { "score", s[type] } };
                        // A battle row also shows the member's share of battles won, from the battle records.
                        if (list == "B") row["win_percent"] = WinPercent(((ArrayList)saved["battle_records"]).Cast<Hashtable>().FirstOrDefault(r => S(r, "member_no") == S(m, "member_no")));
                        return row;
                    }) } });
                };
            }
        }

        // The members that rowOf gives a row, high key first (equal values share a rank), each with the
        // member's name, email and company; the asking member (0 if rowOf gives none) is also row 0. No rows: empty.
        ArrayList Ranked(Hashtable me, string key, Func<Hashtable, Hashtable> rowOf) {
            var rows = new List<Hashtable>();
            Hashtable mine = null;
            foreach (Hashtable m in members) {
                Hashtable r = rowOf(m);
                if (r == null && m != me) continue;
                Hashtable c = Company(S(m, "company_code")) ?? new Hashtable();
                r = Merge(new Hashtable { { key, 0L }, { "member_no", m["member_no"] }, { "member_name", m["member_name"] },
                    { "member_email", m["member_email"] }, { "company_name", S(c, "company_name") } }, r ?? new Hashtable());
                rows.Add(r);
                if (m == me) mine = r;
            }
            var list = new ArrayList();
            if (rows.Count == 1 && rowOf(me) == null) return list;
            foreach (Hashtable r in rows.OrderByDescending(r => Convert.ToInt64(r[key]))) {
                bool tie = list.Count > 0 && Convert.ToInt64(r[key]) == Convert.ToInt64(((Hashtable)list[list.Count - 1])[key]);
                r["rank"] = tie ? S((Hashtable)list[list.Count - 1], "rank") : (list.Count + 1).ToString();
                list.Add(r);
            }
            list.Insert(0, new Hashtable(mine));
            return list;
        }
    }
}
