// Stand-in for the job server's missions, from data/mission.json: each member's mission days, medal totals, last week's result.
// The days are dated from the day the server first runs on a data folder and kept from then on, with each
// mission's mission_seq (date + number); each sentence keeps its stars, play_yn and pass_yn.
// Rules: a chapter passes when all its sentences pass, a mission when all its chapters pass; a day earns its
// medal (attend_medal 1-3: the fewest stars any of its sentences got) when all its missions pass.
// tp1200: the week from start_date (Monday): mission_list [{mission_date, attend_medal, complete_chap_count,
//   chap_count, complete_sent_count, sent_count, play_yn}], rank_info, rank_list, prev_medal_info_yn (+ prev_medal_info).
// tp1210 (a code picked here: the game's files name none) is the day's mission list that MissionList asks for:
//   request  mission_date (yyyyMMdd)
//   answer   result_code; mission_list [{mission_seq, mission_name, goods_code, goods_name, goods_version, basic_starcount,
//            pass_yn, complete_chap_count, chap_count, mission_play_yn (Y on the mission's own day),
//            chap_list [{chapter_code, chapter_name, study_kind, pass_yn, complete_sent_count, sent_count}]}];
//            medal_info {attend_medal} once the day has its medal
// tp4014: a mission chapter (mission_seq, chapter_code): chap_info {chapter_code, chapter_name, basic_starcount,
//   chapter_starcount, pass_yn}, sent_list [{chap_sent_cd, chap_sent_no, sent_starcount, play_yn, pass_yn}].
// The study codes count in the same days: tp4026 (and the codes that pass a mission's sentence through it) a sentence
// played in its mission; a chapter passed outside a mission (tp4021) passes its sentences in the member's missions of
// today that hold it, with the result's stars (from basic_starcount up); each mission that passes so is paid its reward
// and listed in mission_clear_list [{mission_name, reward_point}].
using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace GameServer {
    public partial class JobServer {
        partial void MissionJobs(string dataDir) {
            Hashtable data = Data(dataDir, "mission");
            Hashtable medals = (Hashtable)data["medals"];
            var first = new Hashtable();
            foreach (DictionaryEntry e in (Hashtable)data["days"]) {
                var days = new ArrayList();
                foreach (Hashtable d in (ArrayList)e.Value) {
                    string date = DateTime.Today.AddDays(Convert.ToInt32(d["day"])).ToString("yyyyMMdd");
                    int n = 0;
                    foreach (Hashtable m in (ArrayList)d["missions"]) m["mission_seq"] = date + (++n).ToString("D2");
                    days.Add(new Hashtable { { "mission_date", date }, { "missions", d["missions"] } });
                }
                first[e.Key] = days;
            }
            Hashtable plans = Kept("missions", first);
            Func<Hashtable, ArrayList> daysOf = me => plans[S(me, "member_no")] as ArrayList ?? new ArrayList();

            jobs["tp1200"] = q => {
                Hashtable me = SessionMember(q);
                if (me == null) return Fail("9001", "Please log in again.");
                DateTime monday;
                if (!DateTime.TryParseExact(S(q, "start_date"), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out monday))
                    return Fail("1200", "The week was not found.");
                string from = monday.ToString("yyyyMMdd"), to = monday.AddDays(6).ToString("yyyyMMdd");
                var days = new ArrayList();
                foreach (Hashtable d in daysOf(me).Cast<Hashtable>().Where(d => string.CompareOrdinal(S(d, "mission_date"), from) >= 0
                        && string.CompareOrdinal(S(d, "mission_date"), to) <= 0).OrderBy(d => S(d, "mission_date"))) {
                    var missions = ((ArrayList)d["missions"]).Cast<Hashtable>().Select(MissionRow).ToList();
                    var chapters = missions.SelectMany(m => ((ArrayList)m["chap_list"]).Cast<Hashtable>()).ToList();
                    days.Add(new Hashtable { { "mission_date", d["mission_date"] }, { "attend_medal", Medal(d) },
                        { "complete_chap_count", missions.Sum(m => (int)m["complete_chap_count"]) }, { "chap_count", chapters.Count },
                        { "complete_sent_count", chapters.Sum(c => (int)c["complete_sent_count"]) }, { "sent_count", chapters.Sum(c => (int)c["sent_count"]) },
                        { "play_yn", Sentences(d).Any(s => S(s, "play_yn") == "Y") ? "Y" : "N" } });
                }
                ArrayList ranks = Ranked(me, "total_medal", m => medals[S(m, "member_no")] as Hashtable);
                Hashtable mine = ranks.Count > 0 ? (Hashtable)ranks[0] : new Hashtable();
                var prev = ((Hashtable)data["prev_medal_info"])[S(me, "member_no")] as Hashtable;
                Hashtable a = Ok(new Hashtable { { "mission_list", days }, { "rank_list", ranks }, { "prev_medal_info_yn", prev == null ? "N" : "Y" },
                    { "rank_info", new Hashtable { { "my_rank", mine["rank"] ?? "0" }, { "total_medal", mine["total_medal"] ?? 0 }, { "week_medal", mine["week_medal"] ?? 0 } } } });
                if (prev != null) a["prev_medal_info"] = prev;
                return a;
            };

            jobs["tp1210"] = q => {
                Hashtable me = SessionMember(q);
                if (me == null) return Fail("9001", "Please log in again.");
                Hashtable day = daysOf(me).Cast<Hashtable>().FirstOrDefault(d => S(d, "mission_date") == S(q, "mission_date"));
                if (day == null) return Fail("1210", "There is no mission on this day.");
                var list = new ArrayList();
                foreach (Hashtable m in (ArrayList)day["missions"]) {
                    Hashtable row = MissionRow(m);
                    row["mission_play_yn"] = S(day, "mission_date") == DateTime.Today.ToString("yyyyMMdd") ? "Y" : "N";
                    list.Add(row);
                }
                Hashtable a = Ok(new Hashtable { { "mission_list", list } });
                if (Medal(day) > 0) a["medal_info"] = new Hashtable { { "attend_medal", Medal(day) } };
                return a;
            };

            jobs["tp4014"] = q => {
                Hashtable me = SessionMember(q);
                if (me == null) return Fail("9001", "Please log in again.");
                Hashtable mission = daysOf(me).Cast<Hashtable>().SelectMany(d => ((ArrayList)d["missions"]).Cast<Hashtable>())
                    .FirstOrDefault(m => S(m, "mission_seq") == S(q, "mission_seq"));
                Hashtable chapter = mission == null ? null : ((ArrayList)mission["chap_list"]).Cast<Hashtable>().FirstOrDefault(c => S(c, "chapter_code") == S(q, "chapter_code"));
                if (chapter == null) return Fail("1210", "The mission chapter was not found.");
                var sentences = new ArrayList();
                foreach (Hashtable s in (ArrayList)chapter["sent_list"])
                    sentences.Add(Merge(s, new Hashtable { { "chap_sent_no", (sentences.Count + 1).ToString() } }));
                Hashtable row = ChapterRow(chapter);
                return Ok(new Hashtable { { "sent_list", sentences }, { "chap_info", new Hashtable { { "chapter_code", chapter["chapter_code"] },
                    { "chapter_name", chapter["chapter_name"] }, { "basic_starcount", mission["basic_starcount"] }, { "pass_yn", row["pass_yn"] },
                    { "chapter_starcount", ((ArrayList)chapter["sent_list"]).Cast<Hashtable>().Select(s => Convert.ToInt32(s["sent_starcount"])).DefaultIfEmpty(0).Min() } } } });
            };
        }

        ArrayList MissionsCleared(Hashtable me, Hashtable q, long stars, long reward) {
            var cleared = new ArrayList();
            string today = DateTime.Today.ToString("yyyyMMdd");
            foreach (Hashtable day in (saved["missions"] as Hashtable)?[S(me, "member_no")] as ArrayList ?? new ArrayList()) {
                if (S(day, "mission_date") != today) continue;
                foreach (Hashtable m in (ArrayList)day["missions"]) {
                    Hashtable chapter = ((ArrayList)m["chap_list"]).Cast<Hashtable>().FirstOrDefault(c => S(c, "chapter_code") == S(q, "chapter_code"));
                    if (chapter == null || S(m, "goods_code") != S(q, "goods_code") || S(MissionRow(m), "pass_yn") == "Y") continue;
                    foreach (Hashtable s in (ArrayList)chapter["sent_list"]) {
                        s["play_yn"] = "Y";
                        s["sent_starcount"] = Math.Max(Convert.ToInt64(s["sent_starcount"]), stars);
                        if (stars >= Convert.ToInt64(m["basic_starcount"])) s["pass_yn"] = "Y";
                    }
                    if (S(MissionRow(m), "pass_yn") != "Y") continue;
                    me["member_point"] = Convert.ToInt64(me["member_point"] ?? 0) + reward;
                    cleared.Add(new Hashtable { { "mission_name", m["mission_name"] }, { "reward_point", reward.ToString() } });
                }
            }
            return cleared;
        }

        static Hashtable ChapterRow(Hashtable c) {
            var sentences = ((ArrayList)c["sent_list"]).Cast<Hashtable>().ToList();
            int passed = sentences.Count(s => S(s, "pass_yn") == "Y");
            return new Hashtable { { "chapter_code", c["chapter_code"] }, { "chapter_name", c["chapter_name"] }, { "study_kind", c["study_kind"] },
                { "complete_sent_count", passed }, { "sent_count", sentences.Count }, { "pass_yn", passed == sentences.Count ? "Y" : "N" } };
        }

        static Hashtable MissionRow(Hashtable m) {
            var chapters = new ArrayList(((ArrayList)m["chap_list"]).Cast<Hashtable>().Select(ChapterRow).ToList());
            int passed = chapters.Cast<Hashtable>().Count(c => S(c, "pass_yn") == "Y");
            return new Hashtable { { "mission_seq", m["mission_seq"] }, { "mission_name", m["mission_name"] }, { "goods_code", m["goods_code"] },
                { "goods_name", m["goods_name"] }, { "goods_version", m["goods_version"] }, { "basic_starcount", m["basic_starcount"] },
                { "complete_chap_count", passed }, { "chap_count", chapters.Count }, { "pass_yn", passed == chapters.Count ? "Y" : "N" }, { "chap_list", chapters } };
        }

        static Hashtable[] Sentences(Hashtable day) {
            return ((ArrayList)day["missions"]).Cast<Hashtable>().SelectMany(m => ((ArrayList)m["chap_list"]).Cast<Hashtable>())
                .SelectMany(c => ((ArrayList)c["sent_list"]).Cast<Hashtable>()).ToArray();
        }

        static int Medal(Hashtable day) {
            Hashtable[] sentences = Sentences(day);
            if (sentences.Length == 0 || sentences.Any(s => S(s, "pass_yn") != "Y")) return 0;
            return Math.Max(1, Math.Min(3, sentences.Min(s => Convert.ToInt32(s["sent_starcount"]))));
        }
    }
}
