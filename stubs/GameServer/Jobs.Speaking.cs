// Stand-in for the job server's speaking, speed vocabulary, listening and dictation codes, from data/study.json (speaking_pass,
// pass_score, remove_point, grades, speaking_tutorial), the books of data/library.json and what the runs wrote.
// Kept: "study_results" (member_no -> {chap_sent_cd or chapter code: {complete_yn, starcount[, high_score, add_point]}}),
// "study_scores" and "last_results" (as in Jobs.Study.cs), "svoca_saves" (member_no -> {goods_code/chapter_code: json_data}),
// the members' member_point.
// tp4001  a speaking chapter (goods_code, chapter_code): chapter_info {chapter_number, chapter_name}, list [chap_sent_cd,
//         eng_sentence, l_trans_sent_kr, sound_nm, interactive (A; B makes it a conversation), upload_mp3_yn, complete_yn, pass_yn]
// tp4020  a spoken sentence (multipart: file = 16-bit PCM WAV, goods_code, chapter_code, chap_sent_cd, hint_yn, explain_yn,
//         run_time). The recording is cut into one equal part for each word of the sentence; a word scores 20 x the share of
//         its 20 ms frames louder than 0.02 (RMS), at most 10 (tp4025's rule). pronunciation = 10 x the words' average,
//         accent = 10 x the lowest word, intonation = 10 x the last word, duration = 100 x the voiced time over 0.4 s a word
//         (or its inverse, the smaller); score (and avg_score) = their average. From speaking_pass up: result_yn Y, starcount 3
//         (>= 90), 2 (>= 70) or 1, add_point score / 10 (paid), high_score (the sentence's best), word_score ("word_n ..."),
//         the sentence kept as done; the chapter is done once every sentence is, or in a conversation every sentence of one
//         role (its score: the done sentences' best, averaged). Otherwise result_yn N, and remove_point taken from the points.
//         With a mission_seq the passed sentence also counts in the mission as tp4026 counts a word: mission_info, high_score.
//         The tutorial's sentence (speaking_tutorial, sent under the tutorial's fixed codes) is no chapter's: scored alike, with
//         add_point 0, but neither kept nor paid.
// tp4018  a speed vocabulary chapter: list [eng_sentence, l_trans_sent_kr, chap_sent_cd, sound_nm, hyeryun_sound],
//         chapter_info {chapter_number, chapter_name, total_chapter_count}, resume_data {json_data: what tp4019 kept, or ""}
// tp4019  keeps json_data (the game left in the middle) for the member's chapter; tp4031 removes it
// tp4028  a speed vocabulary result: score = gauge (0-100). complete_yn Y and score >= pass_score: result_yn Y, starcount,
//         add_point score / 10 (paid), high_score, the chapter kept as done (in a mission each word counts as tp4026 counts it:
//         mission_info); otherwise result_yn N and remove_point.
// tp4016 / tp4007  a listening / dictation chapter: list [chap_sent_cd, eng_sentence, l_trans_sent_kr, sound_nm, complete_yn,
//         pass_yn], chapter_info {chapter_number, chapter_name}, goods_info {goods_level: the letter grade of the book's level}
// tp4027  a listening sentence (chap_sent_cd, star_count: the stars left, 0-5): score 20 a star
// tp4022  a dictation sentence (chap_sent_cd, remain_time and tot_time in ms, s3click_count, s3spell_count, combo): score =
//         100 remain_time / tot_time, times s3spell_count / s3click_count when the typing step was played; plus_point the combo
//         Both, from pass_score up: result_yn Y, starcount, add_point score / 10 (paid, with plus_point), high_score (the
//         sentence's best before this play), the sentence kept as done as tp4020 keeps it (and in a mission counted as tp4026
//         counts a word); otherwise result_yn N and remove_point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace GameServer {
    public partial class JobServer {
        partial void SpeakingJobs(string dataDir) {
            var data = Data(dataDir, "study");
            var books = ((ArrayList)Data(dataDir, "library")["books"]).Cast<Hashtable>().ToList();
            var results = Kept("study_results", new Hashtable());
            var scores = Kept("study_scores", new Hashtable());
            var last = Kept("last_results", new Hashtable());
            var saves = Kept("svoca_saves", new Hashtable());
            var tutorial = (Hashtable)data["speaking_tutorial"];
            long N(Hashtable h, string key) => h == null || h[key] == null ? 0 : Convert.ToInt64(Convert.ToDouble(h[key].ToString(), CultureInfo.InvariantCulture));
            Hashtable Of(Hashtable h, string key) => h[key] as Hashtable ?? (Hashtable)(h[key] = new Hashtable());
            long Stars(long score) => score >= 90 ? 3 : score >= 70 ? 2 : 1;
            string SaveKey(Hashtable q) => S(q, "goods_code") + "/" + S(q, "chapter_code");

            // The book's chapter of that kind that the request names, its number and the number of chapters.
            (Hashtable chapter, int no, int count) Chapter(Hashtable q, string kind) {
                Hashtable b = books.FirstOrDefault(x => S(x, "goods_code") == S(q, "goods_code"));
                var cs = ((b?["chapters"] as Hashtable)?[kind] as ArrayList ?? new ArrayList()).Cast<Hashtable>().ToList();
                int i = cs.FindIndex(x => S(x, "chapter_code") == S(q, "chapter_code"));
                return (i < 0 ? null : cs[i], i + 1, cs.Count);
            }
            // A chapter done: kept with its stars and high score, and as the member's last result (what ChapterClear shows).
            void Pass(Hashtable m, string chapter, long score, long addPoint) {
                string no = S(m, "member_no");
                Hashtable done = Of(Of(results, no), chapter), high = Of(scores, chapter);
                bool record = high[no] == null || score > N(high, no);
                if (record) high[no] = score;
                done["complete_yn"] = "Y";
                done["starcount"] = Math.Max(Stars(score), N(done, "starcount")).ToString();
                last[no] = new Hashtable { { "chapter_code", chapter }, { "score", score }, { "starcount", Stars(score) }, { "add_point", addPoint },
                    { "plus_point", 0L }, { "high_score_yn", record ? "Y" : "N" } };
            }
            // In a mission, each word or sentence also goes through the mission's own bookkeeping (tp4026); its mission_info and high score.
            Hashtable Step(Hashtable q, Hashtable answer, string sentence, long score) {
                if (S(q, "mission_seq") == "" || S(q, "mission_seq") == "0") return answer;
                Hashtable step = jobs["tp4026"](Merge(q, new Hashtable { { "chap_sent_cd", sentence }, { "score", score }, { "starcount", Stars(score) } }));
                if (step["mission_info"] != null) { answer["mission_info"] = step["mission_info"]; answer["high_score"] = step["high_score"]; }
                return answer;
            }
            Hashtable Failed(Hashtable m) {
                m["member_point"] = Math.Max(0, N(m, "member_point") - N(data, "remove_point"));
                return Ok(new Hashtable { { "result_yn", "N" }, { "remove_point", N(data, "remove_point").ToString() } });
            }

            jobs["tp4001"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                var (c, no, _) = Chapter(q, "speak");
                if (c == null) return Fail("4004", "The chapter was not found.");
                var list = new ArrayList();
                foreach (Hashtable s in (ArrayList)c["sentences"]) {
                    Hashtable row = Pick(s, "chap_sent_cd", "eng_sentence", "l_trans_sent_kr", "sound_nm", "interactive", "upload_mp3_yn");
                    row["complete_yn"] = row["pass_yn"] = S(Of(results, S(m, "member_no"))[S(s, "chap_sent_cd")] as Hashtable ?? new Hashtable(), "complete_yn") == "Y" ? "Y" : "N";
                    list.Add(row);
                }
                return Ok(new Hashtable { { "list", list }, { "chapter_info", new Hashtable { { "chapter_number", no.ToString() }, { "chapter_name", c["chapter_name"] } } } });
            };
            jobs["tp4020"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                Hashtable c = Chapter(q, "speak").chapter;
                var sentences = c == null ? new List<Hashtable>() : ((ArrayList)c["sentences"]).Cast<Hashtable>().ToList();
                // The tutorial's sentence is no chapter's: scored, but neither kept nor paid.
                bool practice = S(q, "chap_sent_cd") == S(tutorial, "chap_sent_cd");
                Hashtable s = practice ? tutorial : sentences.FirstOrDefault(x => S(x, "chap_sent_cd") == S(q, "chap_sent_cd"));
                if (s == null) return Fail("4020", "The sentence was not found.");
                double[] levels = Levels((q["file"] as Hashtable)?["data"] as byte[]);
                if (levels == null) return Fail("4025", "The recording could not be read.");
                string[] words = S(s, "eng_sentence").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                long[] wordScores = new long[words.Length];
                for (int i = 0; i < words.Length; i++) {
                    int from = levels.Length * i / words.Length, to = levels.Length * (i + 1) / words.Length;
                    if (to > from) wordScores[i] = (long)Math.Round(Math.Min(10, 20.0 * levels.Skip(from).Take(to - from).Count(v => v > 0.02) / (to - from)));
                }
                double voiced = levels.Count(v => v > 0.02) * 0.02, expected = 0.4 * words.Length;
                long pronunciation = (long)Math.Round(10 * wordScores.Average()), accent = 10 * wordScores.Min(), intonation = 10 * wordScores.Last();
                long duration = voiced == 0 ? 0 : (long)Math.Round(100 * Math.Min(voiced, expected) / Math.Max(voiced, expected));
                long score = (long)Math.Round((pronunciation + accent + intonation + duration) / 4.0);
                if (score < N(data, "speaking_pass")) return Failed(m);

                Hashtable mine = Of(results, S(m, "member_no")), done = practice ? new Hashtable() : Of(mine, S(s, "chap_sent_cd"));
                done["complete_yn"] = "Y";
                done["starcount"] = Math.Max(Stars(score), N(done, "starcount")).ToString();
                done["high_score"] = Math.Max(score, N(done, "high_score"));
                done["add_point"] = practice ? 0 : score / 10;
                m["member_point"] = N(m, "member_point") + N(done, "add_point");
                Func<Hashtable, bool> isDone = x => S(mine[S(x, "chap_sent_cd")] as Hashtable ?? new Hashtable(), "complete_yn") == "Y";
                bool conversation = sentences.Any(x => S(x, "interactive") == "B");
                if (!practice && (sentences.All(isDone) || conversation && (sentences.Where(x => S(x, "interactive") == "B").All(isDone) || sentences.Where(x => S(x, "interactive") != "B").All(isDone)))) {
                    var passed = sentences.Where(isDone).Select(x => (Hashtable)mine[S(x, "chap_sent_cd")]).ToList();
                    Pass(m, S(c, "chapter_code"), (long)Math.Round(passed.Average(x => N(x, "high_score"))), passed.Sum(x => N(x, "add_point")));
                }
                return Step(q, Ok(new Hashtable { { "result_yn", "Y" }, { "remove_point", "0" }, { "score", score.ToString() }, { "avg_score", score.ToString() },
                    { "high_score", done["high_score"].ToString() }, { "starcount", Stars(score).ToString() }, { "add_point", done["add_point"].ToString() },
                    { "pronunciation", pronunciation.ToString() }, { "intonation", intonation.ToString() }, { "accent", accent.ToString() }, { "duration", duration.ToString() },
                    { "word_score", string.Join(" ", words.Select((w, i) => w + "_" + wordScores[i])) } }), S(s, "chap_sent_cd"), score);
            };

            Func<Hashtable, Hashtable> Sentences(string kind) => q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                var (c, no, _) = Chapter(q, kind);
                if (c == null) return Fail("4004", "The chapter was not found.");
                var list = new ArrayList();
                foreach (Hashtable s in (ArrayList)c["sentences"]) {
                    Hashtable row = Pick(s, "chap_sent_cd", "eng_sentence", "l_trans_sent_kr", "sound_nm");
                    row["complete_yn"] = row["pass_yn"] = S(Of(results, S(m, "member_no"))[S(s, "chap_sent_cd")] as Hashtable ?? new Hashtable(), "complete_yn") == "Y" ? "Y" : "N";
                    list.Add(row);
                }
                string grade = S((Hashtable)data["grades"], S(books.First(b => S(b, "goods_code") == S(q, "goods_code")), "goods_level"));
                return Ok(new Hashtable { { "list", list }, { "goods_info", new Hashtable { { "goods_level", grade == "" ? "C" : grade } } },
                    { "chapter_info", new Hashtable { { "chapter_number", no.ToString() }, { "chapter_name", c["chapter_name"] } } } });
            };
            Hashtable Heard(Hashtable q, string kind, long score, long plus) {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                Hashtable c = Chapter(q, kind).chapter;
                var sentences = c == null ? new List<Hashtable>() : ((ArrayList)c["sentences"]).Cast<Hashtable>().ToList();
                if (!sentences.Any(x => S(x, "chap_sent_cd") == S(q, "chap_sent_cd"))) return Fail("4004", "The sentence was not found.");
                if (score < N(data, "pass_score")) return Failed(m);
                Hashtable mine = Of(results, S(m, "member_no")), done = Of(mine, S(q, "chap_sent_cd"));
                long high = N(done, "high_score");
                done["complete_yn"] = "Y";
                done["starcount"] = Math.Max(Stars(score), N(done, "starcount")).ToString();
                done["high_score"] = Math.Max(score, high);
                done["add_point"] = score / 10 + plus;
                m["member_point"] = N(m, "member_point") + score / 10 + plus;
                var kept = sentences.Select(x => mine[S(x, "chap_sent_cd")] as Hashtable).ToList();
                if (kept.All(x => S(x ?? new Hashtable(), "complete_yn") == "Y"))
                    Pass(m, S(c, "chapter_code"), (long)Math.Round(kept.Average(x => N(x, "high_score"))), kept.Sum(x => N(x, "add_point")));
                return Step(q, Ok(new Hashtable { { "result_yn", "Y" }, { "remove_point", "0" }, { "score", score.ToString() }, { "high_score", high.ToString() },
                    { "starcount", Stars(score).ToString() }, { "add_point", (score / 10).ToString() }, { "plus_point", plus.ToString() } }), S(q, "chap_sent_cd"), score);
            }
            jobs["tp4016"] = Sentences("lc");
            jobs["tp4007"] = Sentences("dic");
            jobs["tp4027"] = q => Heard(q, "lc", Math.Min(5, N(q, "star_count")) * 20, 0);
            jobs["tp4022"] = q => {
                double F(string key) => double.TryParse(S(q, key), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0;
                double time = F("tot_time") > 0 ? Math.Clamp(F("remain_time") / F("tot_time"), 0, 1) : 0, typing = F("s3click_count") > 0 ? Math.Min(1, F("s3spell_count") / F("s3click_count")) : 1;
                return Heard(q, "dic", (long)Math.Round(100 * time * typing), (long)F("combo"));
            };

            jobs["tp4018"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                var (c, no, count) = Chapter(q, "svoca");
                if (c == null) return Fail("4004", "The chapter was not found.");
                var list = new ArrayList();
                foreach (Hashtable s in (ArrayList)c["sentences"]) list.Add(Pick(s, "eng_sentence", "l_trans_sent_kr", "chap_sent_cd", "sound_nm", "hyeryun_sound"));
                return Ok(new Hashtable { { "list", list },
                    { "chapter_info", new Hashtable { { "chapter_number", no.ToString() }, { "chapter_name", c["chapter_name"] }, { "total_chapter_count", count.ToString() } } },
                    { "resume_data", new Hashtable { { "json_data", S(Of(saves, S(m, "member_no")), SaveKey(q)) } } } });
            };
            jobs["tp4019"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                if (Chapter(q, "svoca").chapter == null) return Fail("4004", "The chapter was not found.");
                Of(saves, S(m, "member_no"))[SaveKey(q)] = S(q, "json_data");
                return Ok(new Hashtable());
            };
            jobs["tp4031"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                Of(saves, S(m, "member_no")).Remove(SaveKey(q));
                return Ok(new Hashtable());
            };
            jobs["tp4028"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                Hashtable c = Chapter(q, "svoca").chapter;
                if (c == null) return Fail("4004", "The chapter was not found.");
                double.TryParse(S(q, "gauge"), NumberStyles.Float, CultureInfo.InvariantCulture, out double gauge);
                long score = (long)Math.Round(Math.Max(0, Math.Min(100, gauge)));
                if (S(q, "complete_yn") != "Y" || score < N(data, "pass_score")) return Failed(m);
                long high = Math.Max(score, N(Of(scores, S(c, "chapter_code")), S(m, "member_no")));
                Pass(m, S(c, "chapter_code"), score, score / 10);
                m["member_point"] = N(m, "member_point") + score / 10;
                Hashtable a = Ok(new Hashtable { { "result_yn", "Y" }, { "remove_point", "0" }, { "score", score.ToString() }, { "high_score", high.ToString() },
                    { "starcount", Stars(score).ToString() }, { "add_point", (score / 10).ToString() } });
                foreach (Hashtable s in (ArrayList)c["sentences"]) a = Step(q, a, S(s, "chap_sent_cd"), score);
                return a;
            };
        }

        // The RMS level of each 20 ms frame of a 16-bit PCM WAV; null when it is not one.
        static double[] Levels(byte[] wav) {
            int data = -1;
            for (int i = 12; wav != null && i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
                if (Encoding.ASCII.GetString(wav, i, 4) == "data") { data = i + 8; break; }
            if (data < 0 || BitConverter.ToInt16(wav, 34) != 16) return null;
            int frame = Math.Max(1, BitConverter.ToInt32(wav, 24) / 50) * Math.Max(1, (int)BitConverter.ToInt16(wav, 22));
            var levels = new List<double>();
            for (int start = data; start + frame * 2 <= wav.Length; start += frame * 2) {
                double sum = 0;
                for (int i = 0; i < frame; i++) { double v = BitConverter.ToInt16(wav, start + i * 2) / 32768.0; sum += v * v; }
                levels.Add(Math.Sqrt(sum / frame));
            }
            return levels.ToArray();
        }
    }
}
