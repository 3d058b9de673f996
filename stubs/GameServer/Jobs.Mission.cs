// Stand-in for the job server's weekly missions (tp1200): the member's mission days of a week, medal totals and the medal ranking.
using System;
using System.Collections;
using System.Globalization;
using System.IO;

namespace GameServer {
    public partial class JobServer {
        partial void MissionJobs(string dataDir) {
            Hashtable data = (Hashtable)JsonHash.Parse(File.ReadAllText(Path.Combine(dataDir, "mission.json")));
            Hashtable medals = (Hashtable)data["medals"];
            jobs["tp1200"] = q => {
                Hashtable me = SessionMember(q);
                if (me == null) return Fail("9001", "Please log in again.");
                DateTime monday;
                if (!DateTime.TryParseExact(S(q, "start_date"), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out monday))
                    return Fail("1200", "The week was not found.");
                string no = S(me, "member_no");
                var days = new ArrayList();
                foreach (Hashtable d in ((Hashtable)data["days"])[no] as ArrayList ?? new ArrayList()) {
                    Hashtable day = Merge(d, new Hashtable { { "mission_date", monday.AddDays(Convert.ToInt32(d["day"])).ToString("yyyyMMdd") } });
                    day.Remove("day");
                    days.Add(day);
                }
                ArrayList ranks = Ranked(me, "total_medal", m => medals[S(m, "member_no")] as Hashtable);
                Hashtable mine = ranks.Count > 0 ? (Hashtable)ranks[0] : new Hashtable();
                var prev = ((Hashtable)data["prev_medal_info"])[no] as Hashtable;
                Hashtable a = Ok(new Hashtable { { "mission_list", days }, { "rank_list", ranks }, { "prev_medal_info_yn", prev == null ? "N" : "Y" },
                    { "rank_info", new Hashtable { { "my_rank", mine["rank"] ?? "0" }, { "total_medal", mine["total_medal"] ?? 0 }, { "week_medal", mine["week_medal"] ?? 0 } } } });
                if (prev != null) a["prev_medal_info"] = prev;
                return a;
            };
        }
    }
}
