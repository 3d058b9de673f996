// Stand-in for the job server's listening and dictation codes, from the books of data/library.json, the numbers of
// data/study.json and what the runs wrote. A sentence's result goes to "study_results" (member_no -> {chap_sent_cd:
// {complete_yn, starcount, high_score}}; the chapter's {complete_yn, starcount} once all its sentences are done), the
// chapter's score (the average of its sentences' high scores) to "study_scores", this play of the chapter (its points,
// score, starcount, high_score_yn) to "last_results" for the chapter result (tp4070), the points to member_point.
// tp4016 / tp4007  a listening / dictation chapter (goods_code, chapter_code): goods_info {goods_level}, chapter_info
//         {chapter_number, chapter_name}, list [{chap_sent_cd, eng_sentence, l_trans_sent_kr, sound_nm, complete_yn}];
//         starts the play of the chapter
// tp4027  a listening sentence (chap_sent_cd, star_count: the stars left, 0-5): score 20 a star
// tp4022  a dictation sentence (chap_sent_cd, remain_time and tot_time in ms, s3click_count, s3spell_count, combo): score =
//         100 remain_time / tot_time, times s3spell_count / s3click_count when the typing step was played; plus_point the combo
//         Both: from pass_score up result_yn Y, starcount 3 (>= 90), 2 (>= 70) or 1, add_point score / 10, high_score (the
//         sentence's best); below it result_yn N, and remove_point is taken from the member's points. mission_clear_list [].
using System;
using System.Collections;
using System.IO;
using System.Linq;

namespace GameServer {
    public partial class JobServer {
        partial void ListeningJobs(string dataDir) {
            var data = (Hashtable)JsonHash.Parse(File.ReadAllText(Path.Combine(dataDir, "study.json")));
            var books = ((ArrayList)((Hashtable)JsonHash.Parse(File.ReadAllText(Path.Combine(dataDir, "library.json"))))["books"]).Cast<Hashtable>().ToList();
            Hashtable results = Kept("study_results", new Hashtable()), scores = Kept("study_scores", new Hashtable()), last = Kept("last_results", new Hashtable());
            long N(Hashtable h, string key) => h == null || h[key] == null ? 0 : Convert.ToInt64(Convert.ToDouble(h[key].ToString()));
            Hashtable Of(Hashtable h, string key) => h[key] as Hashtable ?? (Hashtable)(h[key] = new Hashtable());
            ArrayList Chapters(Hashtable q, string kind) {
                Hashtable b = books.FirstOrDefault(x => S(x, "goods_code") == S(q, "goods_code"));
                return b == null ? new ArrayList() : ((Hashtable)b["chapters"])[kind] as ArrayList ?? new ArrayList();
            }
            Hashtable Chapter(Hashtable q, string kind) => Chapters(q, kind).Cast<Hashtable>().FirstOrDefault(c => S(c, "chapter_code") == S(q, "chapter_code"));

            Func<Hashtable, Hashtable> Sentences(string kind) => q => {
                Hashtable m = SessionMember(q), c = Chapter(q, kind);
                if (m == null) return Fail("9001", "Please log in again.");
                if (c == null) return Fail("4004", "The chapter was not found.");
                Hashtable mine = Of(results, S(m, "member_no"));
                var list = new ArrayList();
                foreach (Hashtable s in (ArrayList)c["sentences"]) {
                    Hashtable row = Pick(s, "chap_sent_cd", "eng_sentence", "l_trans_sent_kr", "sound_nm");
                    row["complete_yn"] = S(mine[S(s, "chap_sent_cd")] as Hashtable ?? new Hashtable(), "complete_yn") == "Y" ? "Y" : "N";
                    list.Add(row);
                }
                last[S(m, "member_no")] = new Hashtable { { "chapter_code", c["chapter_code"] }, { "add_point", 0L }, { "plus_point", 0L } };
                string level = S(books.First(b => S(b, "goods_code") == S(q, "goods_code")), "goods_level"), grade = S((Hashtable)data["grades"], level);
                return Ok(new Hashtable { { "list", list }, { "goods_info", new Hashtable { { "goods_level", grade == "" ? "C" : grade } } },
                    { "chapter_info", new Hashtable { { "chapter_number", (Chapters(q, kind).IndexOf(c) + 1).ToString() }, { "chapter_name", c["chapter_name"] } } } });
            };
            Hashtable Result(Hashtable q, string kind, long score, long plus) {
                Hashtable m = SessionMember(q), c = Chapter(q, kind);
                if (m == null) return Fail("9001", "Please log in again.");
                ArrayList sentences = c == null ? new ArrayList() : (ArrayList)c["sentences"];
                if (!sentences.Cast<Hashtable>().Any(s => S(s, "chap_sent_cd") == S(q, "chap_sent_cd"))) return Fail("4004", "The sentence was not found.");
                if (score < N(data, "pass_score")) {
                    m["member_point"] = Math.Max(0, N(m, "member_point") - N(data, "remove_point"));
                    return Ok(new Hashtable { { "result_yn", "N" }, { "remove_point", N(data, "remove_point").ToString() }, { "mission_clear_list", new ArrayList() } });
                }
                string no = S(m, "member_no"), chapter = S(c, "chapter_code");
                long Stars(long points) => points >= 90 ? 3 : points >= 70 ? 2 : 1;
                Hashtable mine = Of(results, no), sentence = Of(mine, S(q, "chap_sent_cd"));
                sentence["complete_yn"] = "Y";
                sentence["starcount"] = Math.Max(Stars(score), N(sentence, "starcount"));
                sentence["high_score"] = Math.Max(score, N(sentence, "high_score"));
                long chapterScore = (long)Math.Round(sentences.Cast<Hashtable>().Average(s => (double)N(mine[S(s, "chap_sent_cd")] as Hashtable, "high_score")));
                Hashtable chapterScores = Of(scores, chapter), play = last[no] as Hashtable;
                if (play == null || S(play, "chapter_code") != chapter) last[no] = play = new Hashtable { { "chapter_code", chapter } };
                bool high = chapterScores[no] == null || chapterScore > N(chapterScores, no);
                if (high) chapterScores[no] = chapterScore;
                play["score"] = chapterScore;
                play["starcount"] = Stars(chapterScore);
                play["high_score_yn"] = high || S(play, "high_score_yn") == "Y" ? "Y" : "N";
                play["add_point"] = N(play, "add_point") + score / 10;
                play["plus_point"] = N(play, "plus_point") + plus;
                if (sentences.Cast<Hashtable>().All(s => S(mine[S(s, "chap_sent_cd")] as Hashtable ?? new Hashtable(), "complete_yn") == "Y"))
                    mine[chapter] = new Hashtable { { "complete_yn", "Y" }, { "starcount", Stars(N(chapterScores, no)).ToString() } };
                m["member_point"] = N(m, "member_point") + score / 10 + plus;
                return Ok(new Hashtable { { "result_yn", "Y" }, { "remove_point", "0" }, { "add_point", (score / 10).ToString() }, { "plus_point", plus.ToString() },
                    { "score", score.ToString() }, { "high_score", sentence["high_score"].ToString() }, { "starcount", Stars(score).ToString() }, { "mission_clear_list", new ArrayList() } });
            }

            jobs["tp4016"] = Sentences("lc");
            jobs["tp4007"] = Sentences("dic");
            jobs["tp4027"] = q => Result(q, "lc", Math.Min(5, N(q, "star_count")) * 20, 0);
            jobs["tp4022"] = q => {
                double F(string key) => double.TryParse(S(q, key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double v) ? v : 0;
                double time = F("tot_time") > 0 ? Math.Clamp(F("remain_time") / F("tot_time"), 0, 1) : 0, typing = F("s3click_count") > 0 ? Math.Min(1, F("s3spell_count") / F("s3click_count")) : 1;
                return Result(q, "dic", (long)Math.Round(100 * time * typing), (long)F("combo"));
            };
        }
    }
}
