// Stand-in for the job server's study codes, from data/study.json, the books of data/library.json and what the runs wrote.
// Kept: "study_results" (shared with the library: member_no -> {chapter code: {complete_yn, starcount}}), "study_scores"
// (chapter code -> {member_no: high score}), "last_results" (member_no -> the last chapter result), "mission_results" (a
// mission's word results where the mission plan has none), "content_reports", the members' member_point.
// tp4004  a word chapter (goods_code, chapter_code [, mission_seq]): chapter_info {chapter_number, chapter_name,
//         total_chapter_count}, goods_info {goods_level: the letter grade of the book's level}, list [the words' fields,
//         pass_yn in a mission; for a member of country JP l_trans_sent_kr is the word's l_trans_sent_jp, where it has one]
// tp4021  a vocabulary chapter's result. Score = 0.5 s4_score + 0.3 spelling + 0.2 s6_score, spelling = 100 s5spell_count /
//         s5click_count (letters spelled per key or button pressed). complete_yn Y and score >= pass_score: result_yn Y,
//         starcount 3 (>= 90), 2 (>= 70) or 1, add_point score / 10, plus_point the combos, kept as the chapter's result.
//         Otherwise result_yn N and remove_point is taken from the member's points. mission_clear_list: the missions of today
//         the passed chapter passes (see Jobs.Mission.cs), each paid mission_reward_point.
// tp4025  a spoken word (multipart: file = 16-bit PCM WAV): avg_score = the share of its 20 ms frames louder than 0.02 (RMS),
//         a half or more giving 100; result_yn Y from speaking_pass up (silence fails).
// tp4026  a mission word's result (mission_seq, goods_code, chapter_code, chap_sent_cd, score, starcount): the word passes
//         from basic_starcount up; high_score, mission_info {basic_starcount, pass_yn, chap_pass_yn, mission_pass_yn,
//         mission_name, mission_reward_point, chap_reward_point}; a chapter (mission) passed the first time pays its reward.
// tp4030  a content error report (division M, I, S, G or E), kept.
// tp4070  the member's last result of the chapter (plus_point, add_point, score_sum (the member's high scores of the
//         book's chapters of that kind), starcount, high_score_yn), list (the chapter's ranking: rank, member_no,
//         member_name, member_level, hi_score, my_yn), before_info and my_info (the member overtaken by that result, and the member),
//         k_proc ("done/total"), k_yn and k_chapter_code (the first chapter not done, else the last) for each study kind k,
//         chapter_info {prev_chapter_code, next_chapter_code}
// tp4080  the book's result for a kind (goods_code, chap_serv_type): list (ranking by the sum of the kind's high scores),
//         complete_yn (every chapter of the kind done), sample_yn, recommend_yn, goods_name, starcount (the average), and the
//         k_proc, k_yn, k_chapter_code of tp4070
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
    public partial class JobServer {
        static readonly Dictionary<string, string> ServiceKinds = new Dictionary<string, string> {
            { "VO", "voca" }, { "SVO", "svoca" }, { "WR", "gram" }, { "WR2", "gram" }, { "SP", "speak" }, { "LI", "lc" }, { "DI", "dic" } };

        partial void StudyJobs(string dataDir) {
            var data = Data(dataDir, "study");
            var books = ((ArrayList)Data(dataDir, "library")["books"]).Cast<Hashtable>().ToList();
            var results = Kept("study_results", new Hashtable());
            var scores = Kept("study_scores", Merge((Hashtable)data["scores"], new Hashtable()));
            var last = Kept("last_results", new Hashtable());
            var missionResults = Kept("mission_results", new Hashtable());
            var reports = Kept("content_reports", new ArrayList());
            long N(Hashtable h, string key) => h == null || h[key] == null ? 0 : Convert.ToInt64(Convert.ToDouble(h[key].ToString(), System.Globalization.CultureInfo.InvariantCulture));
            Hashtable Of(Hashtable h, string key) => h[key] as Hashtable ?? (Hashtable)(h[key] = new Hashtable());

            Hashtable Book(Hashtable q) => books.FirstOrDefault(b => S(b, "goods_code") == S(q, "goods_code"));
            List<Hashtable> Chapters(Hashtable b, string kind) => (((Hashtable)b["chapters"])[kind] as ArrayList ?? new ArrayList()).Cast<Hashtable>().ToList();
            string Kind(Hashtable q) { ServiceKinds.TryGetValue(S(q, "chap_serv_type"), out string k); return k ?? "voca"; }
            bool Done(Hashtable m, string code) => S(Of(results, S(m, "member_no"))[code] as Hashtable ?? new Hashtable(), "complete_yn") == "Y";
            // The members ranked by score, high first (equal scores share a rank).
            ArrayList Ranking(Hashtable me, Func<string, long?> scoreOf) {
                var list = new ArrayList();
                foreach (var r in members.Cast<Hashtable>().Select(m => (m, s: scoreOf(S(m, "member_no")))).Where(r => r.s != null).OrderByDescending(r => r.s)) {
                    Hashtable prev = list.Count > 0 ? (Hashtable)list[list.Count - 1] : null;
                    list.Add(new Hashtable { { "member_no", r.m["member_no"] }, { "member_name", r.m["member_name"] }, { "member_level", r.m["member_level"] }, { "hi_score", r.s.ToString() },
                        { "rank", prev != null && S(prev, "hi_score") == r.s.ToString() ? prev["rank"] : (list.Count + 1).ToString() }, { "my_yn", r.m == me ? "Y" : "N" } });
                }
                return list;
            }
            // Each study kind's progress in the book, and its current chapter.
            Hashtable Progress(Hashtable m, Hashtable b, Hashtable a) {
                foreach (string k in StudyKinds) {
                    var cs = Chapters(b, k);
                    a[k + "_proc"] = cs.Count(c => Done(m, S(c, "chapter_code"))) + "/" + cs.Count;
                    a[k + "_yn"] = cs.Count > 0 ? "Y" : "N";
                    a[k + "_chapter_code"] = S(cs.FirstOrDefault(c => !Done(m, S(c, "chapter_code"))) ?? cs.LastOrDefault() ?? new Hashtable(), "chapter_code");
                }
                return a;
            }
            // The mission's word rows: from the member's mission plan when it holds the mission, else kept here.
            (Hashtable mission, ArrayList rows) Mission(Hashtable m, string seq, Hashtable c) {
                foreach (Hashtable day in (saved["missions"] as Hashtable ?? new Hashtable())[S(m, "member_no")] as ArrayList ?? new ArrayList())
                    foreach (Hashtable mission in (ArrayList)day["missions"])
                        if (S(mission, "mission_seq") == seq)
                            foreach (Hashtable chap in (ArrayList)mission["chap_list"])
                                if (S(chap, "chapter_code") == S(c, "chapter_code")) return (mission, (ArrayList)chap["sent_list"]);
                Hashtable kept = Of(Of(missionResults, S(m, "member_no")), seq);
                var rows = kept[S(c, "chapter_code")] as ArrayList;
                if (rows == null) {
                    rows = new ArrayList();
                    foreach (Hashtable s in (ArrayList)c["sentences"]) rows.Add(new Hashtable { { "chap_sent_cd", s["chap_sent_cd"] }, { "pass_yn", "N" }, { "sent_starcount", 0L } });
                    kept[S(c, "chapter_code")] = rows;
                }
                return (null, rows);
            }

            jobs["tp4004"] = q => {
                Hashtable m = SessionMember(q), b = Book(q);
                if (m == null) return Fail("9001", "Please log in again.");
                var chapters = b == null ? new List<Hashtable>() : Chapters(b, "voca");
                Hashtable c = chapters.FirstOrDefault(x => S(x, "chapter_code") == S(q, "chapter_code"));
                if (c == null) return Fail("4004", "The chapter was not found.");
                ArrayList rows = S(q, "mission_seq") == "" || S(q, "mission_seq") == "0" ? null : Mission(m, S(q, "mission_seq"), c).rows;
                var list = new ArrayList();
                foreach (Hashtable s in (ArrayList)c["sentences"]) {
                    Hashtable word = new Hashtable(s);
                    if (S(m, "country_code") == "JP" && S(s, "l_trans_sent_jp") != "") word["l_trans_sent_kr"] = s["l_trans_sent_jp"];
                    Hashtable row = rows?.Cast<Hashtable>().FirstOrDefault(r => S(r, "chap_sent_cd") == S(s, "chap_sent_cd"));
                    if (rows != null) word["pass_yn"] = row == null ? "Y" : S(row, "pass_yn");
                    list.Add(word);
                }
                string grade = S((Hashtable)data["grades"], S(b, "goods_level"));
                return Ok(new Hashtable { { "list", list }, { "goods_info", new Hashtable { { "goods_level", grade == "" ? "C" : grade } } },
                    { "chapter_info", new Hashtable { { "chapter_number", (chapters.IndexOf(c) + 1).ToString() }, { "chapter_name", c["chapter_name"] },
                        { "total_chapter_count", chapters.Count.ToString() } } } });
            };
            jobs["tp4021"] = q => {
                Hashtable m = SessionMember(q), b = Book(q);
                if (m == null) return Fail("9001", "Please log in again.");
                if (b == null || !Chapters(b, "voca").Any(c => S(c, "chapter_code") == S(q, "chapter_code"))) return Fail("4004", "The chapter was not found.");
                double F(string key) => double.TryParse(S(q, key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double v) ? v : 0;
                double spelling = F("s5click_count") > 0 ? Math.Min(100, 100 * F("s5spell_count") / F("s5click_count")) : 0;
                long score = (long)Math.Round(0.5 * Math.Min(100, F("s4_score")) + 0.3 * spelling + 0.2 * Math.Min(100, F("s6_score")));
                if (S(q, "complete_yn") != "Y" || score < N(data, "pass_score")) {
                    m["member_point"] = Math.Max(0, N(m, "member_point") - N(data, "remove_point"));
                    return Ok(new Hashtable { { "result_yn", "N" }, { "remove_point", N(data, "remove_point").ToString() }, { "mission_clear_list", new ArrayList() } });
                }
                string no = S(m, "member_no"), chapter = S(q, "chapter_code");
                Hashtable chapterScores = Of(scores, chapter);
                ArrayList before = Ranking(m, x => chapterScores[x] == null ? (long?)null : N(chapterScores, x));
                bool high = chapterScores[no] == null || score > N(chapterScores, no);
                if (high) chapterScores[no] = score;
                ArrayList after = Ranking(m, x => chapterScores[x] == null ? (long?)null : N(chapterScores, x));
                long stars = score >= 90 ? 3 : score >= 70 ? 2 : 1;
                Hashtable done = Of(Of(results, no), chapter);
                done["complete_yn"] = "Y";
                done["starcount"] = Math.Max(stars, N(done, "starcount")).ToString();
                Hashtable result = new Hashtable { { "chapter_code", chapter }, { "score", score }, { "starcount", stars }, { "add_point", score / 10 },
                    { "plus_point", (long)F("combo") }, { "high_score_yn", high ? "Y" : "N" } };
                // The member the new rank passed: who held it before.
                int rank(ArrayList l) => l.Cast<Hashtable>().Select(r => S(r, "my_yn")).ToList().IndexOf("Y");
                int was = rank(before), now = rank(after);
                if (now >= 0 && (was < 0 || now < was) && now < before.Count) {
                    result["before_info"] = before[now];
                    result["my_info"] = after[now];
                }
                last[no] = result;
                m["member_point"] = N(m, "member_point") + score / 10 + (long)F("combo");
                return Ok(new Hashtable { { "result_yn", "Y" }, { "remove_point", "0" }, { "mission_clear_list", MissionsCleared(m, q, stars, N(data, "mission_reward_point")) } });
            };
            jobs["tp4025"] = q => {
                if (SessionMember(q) == null) return Fail("9001", "Please log in again.");
                byte[] wav = (q["file"] as Hashtable)?["data"] as byte[];
                int pcm = -1;
                for (int i = 12; wav != null && i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
                    if (System.Text.Encoding.ASCII.GetString(wav, i, 4) == "data") { pcm = i + 8; break; }
                if (pcm < 0 || BitConverter.ToInt16(wav, 34) != 16) return Fail("4025", "The recording could not be read.");
                int channels = Math.Max(1, (int)BitConverter.ToInt16(wav, 22)), frame = Math.Max(1, BitConverter.ToInt32(wav, 24) / 50) * channels;
                int frames = 0, loud = 0;
                for (int start = pcm; start + frame * 2 <= wav.Length; start += frame * 2, frames++) {
                    double sum = 0;
                    for (int i = 0; i < frame; i++) { double v = BitConverter.ToInt16(wav, start + i * 2) / 32768.0; sum += v * v; }
                    if (Math.Sqrt(sum / frame) > 0.02) loud++;
                }
                long avg = frames == 0 ? 0 : (long)Math.Round(Math.Min(100, 200.0 * loud / frames));
                return Ok(new Hashtable { { "result_yn", avg >= N(data, "speaking_pass") ? "Y" : "N" }, { "avg_score", avg.ToString() } });
            };
            jobs["tp4026"] = q => {
                Hashtable m = SessionMember(q), b = Book(q);
                if (m == null) return Fail("9001", "Please log in again.");
                Hashtable c = b == null ? null : StudyKinds.SelectMany(k => Chapters(b, k)).FirstOrDefault(x => S(x, "chapter_code") == S(q, "chapter_code"));
                if (c == null) return Fail("4004", "The chapter was not found.");
                var (mission, rows) = Mission(m, S(q, "mission_seq"), c);
                Hashtable row = rows.Cast<Hashtable>().FirstOrDefault(r => S(r, "chap_sent_cd") == S(q, "chap_sent_cd"));
                if (row == null) return Fail("4026", "The word is not in the mission.");
                long basic = mission != null && mission["basic_starcount"] != null ? N(mission, "basic_starcount") : N(data, "basic_starcount");
                bool chapterWasPassed = rows.Cast<Hashtable>().All(r => S(r, "pass_yn") == "Y"), pass = N(q, "starcount") >= basic;
                if (pass) row["pass_yn"] = "Y";
                row["play_yn"] = "Y";
                row["sent_starcount"] = Math.Max(N(row, "sent_starcount"), N(q, "starcount"));
                row["high_score"] = Math.Max(N(row, "high_score"), N(q, "score"));
                bool chapterPass = rows.Cast<Hashtable>().All(r => S(r, "pass_yn") == "Y");
                bool missionPass = mission == null ? chapterPass : ((ArrayList)mission["chap_list"]).Cast<Hashtable>()
                    .All(x => ((ArrayList)x["sent_list"]).Cast<Hashtable>().All(r => S(r, "pass_yn") == "Y"));
                if (chapterPass && !chapterWasPassed) m["member_point"] = N(m, "member_point") + N(data, "chap_reward_point") + (missionPass ? N(data, "mission_reward_point") : 0);
                return Ok(new Hashtable { { "high_score", row["high_score"].ToString() }, { "mission_info", new Hashtable {
                    { "basic_starcount", basic.ToString() }, { "pass_yn", pass ? "Y" : "N" }, { "chap_pass_yn", chapterPass ? "Y" : "N" },
                    { "mission_pass_yn", missionPass ? "Y" : "N" }, { "mission_name", mission == null ? "Mission " + S(q, "mission_seq") : S(mission, "mission_name") },
                    { "mission_reward_point", N(data, "mission_reward_point").ToString() }, { "chap_reward_point", N(data, "chap_reward_point").ToString() } } } });
            };
            jobs["tp4030"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                if (!new[] { "M", "I", "S", "G", "E" }.Contains(S(q, "division"))) return Fail("4030", "Please choose what is wrong.");
                Hashtable report = Pick(q, "goods_code", "chapter_code", "chap_serv_type", "division", "report_content");
                report["chap_sent_cd"] = q.ContainsKey("chap_sent_cd") ? S(q, "chap_sent_cd") : S(q, "chap_sent_cd_list");
                report["member_no"] = m["member_no"];
                report["reg_date"] = DateTime.Now.ToString("yyyyMMddHHmmss");
                reports.Add(report);
                return Ok(new Hashtable());
            };
            jobs["tp4070"] = q => {
                Hashtable m = SessionMember(q), b = Book(q);
                if (m == null) return Fail("9001", "Please log in again.");
                if (b == null) return Fail("3001", "The book was not found.");
                var chapters = Chapters(b, Kind(q));
                int at = chapters.FindIndex(c => S(c, "chapter_code") == S(q, "chapter_code"));
                Hashtable mine = last[S(m, "member_no")] as Hashtable;
                if (mine == null || S(mine, "chapter_code") != S(q, "chapter_code")) mine = new Hashtable();
                Hashtable a = Ok(Pick(mine, "plus_point", "add_point", "starcount", "high_score_yn", "before_info", "my_info"));
                foreach (string k in new[] { "plus_point", "add_point", "starcount" }) a[k] = N(mine, k).ToString();
                a["high_score_yn"] = S(mine, "high_score_yn") == "Y" ? "Y" : "N";
                a["score_sum"] = chapters.Sum(c => N(Of(scores, S(c, "chapter_code")), S(m, "member_no"))).ToString();
                Hashtable chapterScores = Of(scores, S(q, "chapter_code"));
                a["list"] = Ranking(m, x => chapterScores[x] == null ? (long?)null : N(chapterScores, x));
                a["chapter_info"] = new Hashtable { { "prev_chapter_code", at > 0 ? chapters[at - 1]["chapter_code"] : "" },
                    { "next_chapter_code", at >= 0 && at + 1 < chapters.Count ? chapters[at + 1]["chapter_code"] : "" } };
                return Progress(m, b, a);
            };
            jobs["tp4080"] = q => {
                Hashtable m = SessionMember(q), b = Book(q);
                if (m == null) return Fail("9001", "Please log in again.");
                if (b == null) return Fail("3001", "The book was not found.");
                var chapters = Chapters(b, Kind(q));
                Hashtable a = Ok(Pick(b, "goods_code", "goods_name", "sample_yn", "recommend_yn"));
                a["complete_yn"] = chapters.Count > 0 && chapters.All(c => Done(m, S(c, "chapter_code"))) ? "Y" : "N";
                Hashtable mine = Of(results, S(m, "member_no"));
                a["starcount"] = chapters.Count == 0 ? "0" : Math.Round(chapters.Average(c => N(mine[S(c, "chapter_code")] as Hashtable, "starcount"))).ToString();
                a["list"] = Ranking(m, x => {
                    var played = chapters.Where(c => Of(scores, S(c, "chapter_code"))[x] != null).ToList();
                    return played.Count == 0 ? (long?)null : played.Sum(c => N(Of(scores, S(c, "chapter_code")), x));
                });
                return Progress(m, b, a);
            };
        }
    }
}
