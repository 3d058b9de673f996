// Stand-in for the job server's battle lobby: tp4102 (battle ranking, battle choice, books) and tp2076 (every member's online state).
using System;
using System.Collections;
using System.IO;
using System.Linq;

namespace GameServer {
    public partial class JobServer {
        partial void BattleLobbyJobs(string dataDir) {
            var data = (Hashtable)JsonHash.Parse(File.ReadAllText(Path.Combine(dataDir, "battle_lobby.json")));
            // Online: holds a session from a login of this run.
            Func<Hashtable, string> state = m => secureTokens.ContainsValue(m) ? "ON" : "OFF";
            jobs["tp4102"] = q => {
                Hashtable me = SessionMember(q);
                if (me == null) return Fail("9001", "Please log in again.");
                // The members with a battle record, most wins first.
                var rows = new ArrayList();
                foreach (Hashtable r in (ArrayList)data["records"]) {
                    Hashtable m = members.Cast<Hashtable>().FirstOrDefault(x => S(x, "member_no") == S(r, "member_no"));
                    if (m == null) continue;
                    Hashtable row = Merge(Pick(m, "member_no", "member_name"), r);
                    int win = Convert.ToInt32(r["win_count"]), games = win + Convert.ToInt32(r["lose_count"]);
                    row["win_percent"] = (games == 0 ? 0 : win * 100 / games).ToString();
                    row["my_yn"] = m == me ? "Y" : "N";
                    row["session_state"] = state(m);
                    rows.Add(row);
                }
                var list = new ArrayList(rows.Cast<Hashtable>().OrderByDescending(r => Convert.ToInt32(r["win_count"])).ToList());
                for (int i = 0; i < list.Count; i++) ((Hashtable)list[i])["rank"] = (i + 1).ToString();
                // The member's own choice (saved in its options) over the data's; the selected book comes first.
                var option = new Hashtable((Hashtable)data["battle_option"]);
                foreach (string k in new[] { "battle_chap_serv_type", "battle_goods_code" })
                    if (((Hashtable)me["member_option"]).ContainsKey(k)) option[k] = S((Hashtable)me["member_option"], k);
                var goods = new ArrayList(((ArrayList)data["goods_list"]).Cast<Hashtable>().OrderBy(g => S(g, "goods_code") == S(option, "battle_goods_code") ? 0 : 1).ToList());
                return Ok(new Hashtable { { "rank_list", list }, { "battle_option", option }, { "goods_list", goods } });
            };
            jobs["tp2076"] = q => {
                if (SessionMember(q) == null) return Fail("9001", "Please log in again.");
                var list = new ArrayList();
                foreach (Hashtable m in members) list.Add(new Hashtable { { "member_no", m["member_no"] }, { "session_state", state(m) } });
                return Ok(new Hashtable { { "list", list } });
            };
        }
    }
}
