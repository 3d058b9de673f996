// Stand-in for the job server's sentence making codes, from the gram chapters of data/library.json, the rules of data/study.json
// and what the runs wrote. Kept, with the other study codes: "study_results" (the sentences and chapters done and their stars),
// "study_scores" (each sentence's and chapter's high scores), "last_results" (the last result, for ChapterClear), the members'
// member_point; a mission's rows through tp4026.
// tp4010  a sentence chapter (goods_code, chapter_code [, mission_seq]): chapter_info {chapter_number, chapter_name}, goods_info
//         {goods_level: the letter grade of the book's level}, list [{chap_sent_cd, eng_sentence, eng_fake_sent (its fake words,
//         comma-separated; "a/b" is one fake die with a word on each face), l_trans_sent_kr, sound_nm, complete_yn, pass_yn (in a
//         mission its row's; else complete_yn)}]
// tp4023  a basic sentence's result (goods_code, chapter_code, chap_sent_cd, run_time, remain_life, remain_time, hint_view,
//         click_count, combo, fever, gauge, try_again_count [, mission_seq]); tp4024 an expert one (the same and fake_count).
//         Score = 0.6 gauge + 0.4 accuracy - 10 hint_view - 10 try_again_count (0 to 100), accuracy = 100 words of the sentence /
//         click_count. remain_life above 0 and score >= pass_score: result_yn Y, remove_point 0, starcount 3 (>= 90), 2 (>= 70) or
//         1, add_point score / 10, plus_point the combos (both paid to the member), high_score the member's best of the sentence
//         before; the sentence is done, and its chapter (the average of its sentences' best as its score) once all are. Otherwise
//         result_yn N and remove_point is taken from the member's points. With mission_seq: mission_info as tp4026 gives it.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace GameServer {
    public partial class JobServer {
        partial void SentenceJobs(string dataDir) {
            var rules = Data(dataDir, "study");
            var books = ((ArrayList)Data(dataDir, "library")["books"]).Cast<Hashtable>().ToList();
            var results = Kept("study_results", new Hashtable());
            var scores = Kept("study_scores", new Hashtable());
            var last = Kept("last_results", new Hashtable());
            long N(Hashtable h, string key) => h == null || h[key] == null ? 0 : Convert.ToInt64(Convert.ToDouble(h[key].ToString(), CultureInfo.InvariantCulture));
            Hashtable Of(Hashtable h, string key) => h[key] as Hashtable ?? (Hashtable)(h[key] = new Hashtable());
            // The book and its gram chapter of the request, with the chapter's place among them.
            (Hashtable b, ArrayList chapters, Hashtable c) Chapter(Hashtable q) {
                Hashtable b = books.FirstOrDefault(x => S(x, "goods_code") == S(q, "goods_code"));
                var chapters = b == null ? new ArrayList() : ((Hashtable)b["chapters"])["gram"] as ArrayList ?? new ArrayList();
                return (b, chapters, chapters.Cast<Hashtable>().FirstOrDefault(x => S(x, "chapter_code") == S(q, "chapter_code")));
            }
            // A mission sentence's pass_yn: its row in the member's mission plan, else in the rows tp4026 keeps; a sentence the
            // mission does not hold counts as passed.
            string Passed(Hashtable m, string seq, string chapter, string sent) {
                ArrayList rows = null;
                foreach (Hashtable day in (saved["missions"] as Hashtable ?? new Hashtable())[S(m, "member_no")] as ArrayList ?? new ArrayList())
                    foreach (Hashtable mission in (ArrayList)day["missions"])
                        if (S(mission, "mission_seq") == seq)
                            foreach (Hashtable chap in (ArrayList)mission["chap_list"])
                                if (S(chap, "chapter_code") == chapter) rows = (ArrayList)chap["sent_list"];
                if (rows == null) {
                    Hashtable kept = ((saved["mission_results"] as Hashtable)?[S(m, "member_no")] as Hashtable)?[seq] as Hashtable;
                    if (kept?[chapter] == null) return "N";
                    rows = (ArrayList)kept[chapter];
                }
                Hashtable row = rows.Cast<Hashtable>().FirstOrDefault(r => S(r, "chap_sent_cd") == sent);
                return row == null ? "Y" : S(row, "pass_yn") == "Y" ? "Y" : "N";
            }

            jobs["tp4010"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                var (b, chapters, c) = Chapter(q);
                if (c == null) return Fail("4004", "The chapter was not found.");
                bool mission = S(q, "mission_seq") != "" && S(q, "mission_seq") != "0";
                Hashtable mine = Of(results, S(m, "member_no"));
                var list = new ArrayList();
                foreach (Hashtable s in (ArrayList)c["sentences"]) {
                    Hashtable row = new Hashtable(s);
                    row["complete_yn"] = S(mine[S(s, "chap_sent_cd")] as Hashtable ?? new Hashtable(), "complete_yn") == "Y" ? "Y" : "N";
                    row["pass_yn"] = mission ? Passed(m, S(q, "mission_seq"), S(c, "chapter_code"), S(s, "chap_sent_cd")) : row["complete_yn"];
                    list.Add(row);
                }
                string grade = S((Hashtable)rules["grades"], S(b, "goods_level"));
                return Ok(new Hashtable { { "list", list }, { "goods_info", new Hashtable { { "goods_level", grade == "" ? "C" : grade } } },
                    { "chapter_info", new Hashtable { { "chapter_number", (chapters.IndexOf(c) + 1).ToString() }, { "chapter_name", c["chapter_name"] } } } });
            };
            Func<Hashtable, Hashtable> result = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                var (b, chapters, c) = Chapter(q);
                Hashtable s = c == null ? null : ((ArrayList)c["sentences"]).Cast<Hashtable>().FirstOrDefault(x => S(x, "chap_sent_cd") == S(q, "chap_sent_cd"));
                if (s == null) return Fail("4004", "The sentence was not found.");
                int words = S(s, "eng_sentence").Split(' ', StringSplitOptions.RemoveEmptyEntries).Length;
                double accuracy = N(q, "click_count") > 0 ? Math.Min(100, 100.0 * words / N(q, "click_count")) : 0;
                double gauge = Math.Max(0, Math.Min(100, double.TryParse(S(q, "gauge"), NumberStyles.Float, CultureInfo.InvariantCulture, out double g) ? g : 0));
                long score = Math.Max(0, Math.Min(100, (long)Math.Round(0.6 * gauge + 0.4 * accuracy) - 10 * N(q, "hint_view") - 10 * N(q, "try_again_count")));
                if (N(q, "remain_life") <= 0 || score < N(rules, "pass_score")) {
                    m["member_point"] = Math.Max(0, N(m, "member_point") - N(rules, "remove_point"));
                    return Ok(new Hashtable { { "result_yn", "N" }, { "remove_point", N(rules, "remove_point").ToString() } });
                }
                string no = S(m, "member_no"), sent = S(s, "chap_sent_cd"), chapter = S(c, "chapter_code");
                long stars = score >= 90 ? 3 : score >= 70 ? 2 : 1, high = N(Of(scores, sent), no);
                Of(scores, sent)[no] = Math.Max(high, score);
                Hashtable mine = Of(results, no), done = Of(mine, sent);
                done["complete_yn"] = "Y";
                done["starcount"] = Math.Max(stars, N(done, "starcount")).ToString();
                var sentences = ((ArrayList)c["sentences"]).Cast<Hashtable>().Select(x => S(x, "chap_sent_cd")).ToList();
                long chapterScore = (long)Math.Round(sentences.Average(x => N(Of(scores, x), no)));
                bool chapterHigh = chapterScore > N(Of(scores, chapter), no);
                if (chapterHigh) Of(scores, chapter)[no] = chapterScore;
                if (sentences.All(x => S(mine[x] as Hashtable ?? new Hashtable(), "complete_yn") == "Y"))
                    mine[chapter] = new Hashtable { { "complete_yn", "Y" }, { "starcount", sentences.Min(x => N((Hashtable)mine[x], "starcount")).ToString() } };
                long add = score / 10, plus = N(q, "combo");
                m["member_point"] = N(m, "member_point") + add + plus;
                last[no] = new Hashtable { { "chapter_code", chapter }, { "score", chapterScore }, { "starcount", stars }, { "add_point", add },
                    { "plus_point", plus }, { "high_score_yn", chapterHigh ? "Y" : "N" } };
                Hashtable a = Ok(new Hashtable { { "result_yn", "Y" }, { "remove_point", "0" }, { "score", score.ToString() }, { "high_score", high.ToString() },
                    { "starcount", stars.ToString() }, { "add_point", add.ToString() }, { "plus_point", plus.ToString() } });
                if (S(q, "mission_seq") != "" && S(q, "mission_seq") != "0") {
                    Hashtable mission = jobs["tp4026"](new Hashtable(q) { ["score"] = score, ["starcount"] = stars });
                    if (S(mission, "result_code") != "0000") return mission;
                    a["mission_info"] = mission["mission_info"];
                }
                return a;
            };
            jobs["tp4023"] = result;
            jobs["tp4024"] = result;
        }
    }
}
