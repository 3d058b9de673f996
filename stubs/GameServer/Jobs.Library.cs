// Stand-in for the job server's library and chapter codes, from data/library.json and what the runs wrote
// (each member's own books, reviews and study results are kept).
// tp3000: the categories. tp3010: the programs. tp3031: adds goods_code to the member's books.
// tp4003 / tp4009 / tp4000 / tp4015 / tp4006 / tp4017: a book's chapters of voca / gram / speak / lc / dic / svoca with the
// member's results; tp4013: its videos. The member's results are kept under "study_results": member_no -> {chapter or
// chap_sent_cd: {complete_yn, starcount}}; a study's result code records there.
// Codes picked here (the game's files do not name them):
//   tp3020 the book list (TP300_BookListPanel.BookListInit):
//     request  my_yn (Y = the member's own books), and any of: program_seq; category_group (goods_category_all = every
//              group) + category_code (empty = the whole group); program_code (the level: all, intro, elem, inter_m, upper_m,
//              adv); sort (new, popul, recomm); search_type (title, author; else both) + search_word; page_number (1 first)
//     answer   result_code; total_page (4 books a page); list [{goods_code, goods_name, complete_yn (Y = the member has done
//              every chapter of the book's study kinds), sample_yn, recommend_yn (the row's badge), pay_yn (N = free, never
//              locked), enable_yn (N = locked: the payment prompt), video_yn (Y = a video-only book)}]
//   tp3021 removes the member's books: goods_code_list (comma-separated) -> result_code
//   tp3030 the book detail (TP300_BookDetail.ShowDetailWindowInit): goods_code -> result_code; the list fields and goods_level,
//              author, publisher, goods_intro, tip_list [text], pdf_url, ebook_url, grade (the reviews' average, one
//              decimal), review_count, review_list [{member_name, grade, reg_date}], and voca_yn, gram_yn, speak_yn, lc_yn,
//              dic_yn, svoca_yn, mov_yn (Y = the book has chapters of that kind)
//   tp3032 writes the member's review (TP300_BookDetail.ReviewWriteOK): goods_code, grade -> result_code
//   tp3033 a book's content files, for the download: goods_code -> result_code; product_id (the goods code), product_version,
//              product_contents [url of each sound and picture its sentences name, an .mp3 with its .wav]
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GameServer {
    public partial class JobServer {
        static readonly string[] StudyKinds = { "voca", "gram", "speak", "lc", "dic", "svoca" };
        const int BooksPerPage = 4;
        const string ContentUrl = "http://www.learning-service.example/content/";

        partial void LibraryJobs(string dataDir) {
            var library = Data(dataDir, "library");
            var books = ((ArrayList)library["books"]).Cast<Hashtable>().ToList();
            var categories = (ArrayList)library["categories"];
            var myBooks = Kept("my_books", Merge((Hashtable)library["my_books"], new Hashtable()));
            var results = Kept("study_results", Merge((Hashtable)library["results"], new Hashtable()));
            var reviews = Kept("reviews", new Hashtable());
            foreach (Hashtable b in books) if (!reviews.ContainsKey(b["goods_code"])) reviews[b["goods_code"]] = new ArrayList((ArrayList)b["reviews"]);

            Func<Hashtable, ArrayList> mine = m => (ArrayList)(myBooks[S(m, "member_no")] ?? (myBooks[S(m, "member_no")] = new ArrayList()));
            Func<Hashtable, Hashtable> done = m => (Hashtable)(results[S(m, "member_no")] ?? new Hashtable());
            Func<Hashtable, Hashtable> book = q => books.FirstOrDefault(b => S(b, "goods_code") == S(q, "goods_code"));
            Func<Hashtable, string, ArrayList> chapters = (b, kind) => ((Hashtable)b["chapters"])[kind] as ArrayList ?? new ArrayList();
            // A book's row; complete_yn Y once the member has done every chapter of its study kinds.
            Func<Hashtable, Hashtable, Hashtable> row = (b, m) => {
                var cs = StudyKinds.SelectMany(k => chapters(b, k).Cast<Hashtable>()).ToList();
                Hashtable r = Pick(b, "goods_code", "goods_name", "sample_yn", "recommend_yn", "pay_yn", "enable_yn", "video_yn");
                r["complete_yn"] = cs.Count > 0 && cs.All(c => S(done(m)[S(c, "chapter_code")] as Hashtable ?? new Hashtable(), "complete_yn") == "Y") ? "Y" : "N";
                return r;
            };
            // A chapter's or sentence's fields, with the member's result for it.
            Func<Hashtable, string, Hashtable, Hashtable> result = (fields, code, member) => {
                var r = done(member)[code] as Hashtable ?? new Hashtable();
                fields["complete_yn"] = S(r, "complete_yn") == "" ? "N" : S(r, "complete_yn");
                fields["chapter_starcount"] = S(r, "starcount") == "" ? "0" : S(r, "starcount");
                return fields;
            };

            jobs["tp3000"] = q => Ok(new Hashtable { { "list", categories } });
            jobs["tp3010"] = q => {
                var list = new ArrayList();
                foreach (Hashtable p in (ArrayList)library["programs"]) list.Add(Pick(p, "program_seq", "program_name", "member_name", "program_code"));
                return Ok(new Hashtable { { "list", list } });
            };
            jobs["tp3020"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                var found = books.Where(b => S(q, "my_yn") != "Y" || mine(m).Contains(b["goods_code"]));
                if (S(q, "program_seq") != "") {
                    var p = ((ArrayList)library["programs"]).Cast<Hashtable>().FirstOrDefault(x => S(x, "program_seq") == S(q, "program_seq"));
                    found = found.Where(b => p != null && ((ArrayList)p["books"]).Contains(b["goods_code"]));
                }
                string group = S(q, "category_group"), code = S(q, "category_code"), level = S(q, "program_code"), word = S(q, "search_word").Trim();
                if (group != "" && group != "goods_category_all")
                    found = found.Where(b => ((ArrayList)b["categories"]).Cast<string>().Any(c => (code == "" || c == code)
                        && categories.Cast<Hashtable>().Any(x => S(x, "category_code") == c && S(x, "category_group") == group)));
                if (level != "" && level != "all") found = found.Where(b => S(b, "goods_level") == level);
                if (word != "")
                    found = found.Where(b => (S(q, "search_type") != "author" && S(b, "goods_name").IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
                        || (S(q, "search_type") != "title" && S(b, "author").IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0));
                switch (S(q, "sort")) {
                    case "new": found = found.OrderByDescending(b => S(b, "reg_date")); break;
                    case "popul": found = found.OrderByDescending(b => Convert.ToInt64(b["popul"])); break;
                    case "recomm": found = found.OrderByDescending(b => S(b, "recommend_yn") == "Y"); break;
                }
                var all = found.ToList();
                int page = Math.Max(1, int.TryParse(S(q, "page_number"), out int n) ? n : 1);
                var list = new ArrayList(all.Skip((page - 1) * BooksPerPage).Take(BooksPerPage).Select(b => row(b, m)).ToList());
                return Ok(new Hashtable { { "list", list }, { "total_page", ((all.Count + BooksPerPage - 1) / BooksPerPage).ToString() } });
            };
            jobs["tp3021"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                foreach (string code in S(q, "goods_code_list").Split(',')) mine(m).Remove(code.Trim());
                return Ok(new Hashtable());
            };
            jobs["tp3030"] = q => {
                Hashtable m = SessionMember(q), b = book(q);
                if (m == null) return Fail("9001", "Please log in again.");
                if (b == null) return Fail("3001", "The book was not found.");
                Hashtable a = Ok(Merge(row(b, m), Pick(b, "goods_level", "author", "publisher", "goods_intro", "tip_list", "pdf_url", "ebook_url")));
                foreach (string kind in StudyKinds.Append("mov")) a[kind + "_yn"] = chapters(b, kind).Count > 0 ? "Y" : "N";
                var list = (ArrayList)reviews[b["goods_code"]];
                a["review_list"] = list;
                a["review_count"] = list.Count.ToString();
                a["grade"] = (list.Count == 0 ? 0 : list.Cast<Hashtable>().Average(r => double.Parse(S(r, "grade"), CultureInfo.InvariantCulture))).ToString("0.0", CultureInfo.InvariantCulture);
                return a;
            };
            jobs["tp3031"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                if (book(q) == null) return Fail("3001", "The book was not found.");
                if (!mine(m).Contains(S(q, "goods_code"))) mine(m).Add(S(q, "goods_code"));
                return Ok(new Hashtable());
            };
            jobs["tp3032"] = q => {
                Hashtable m = SessionMember(q), b = book(q);
                if (m == null) return Fail("9001", "Please log in again.");
                if (b == null) return Fail("3001", "The book was not found.");
                if (!double.TryParse(S(q, "grade"), NumberStyles.Float, CultureInfo.InvariantCulture, out double grade) || grade < 0 || grade > 5)
                    return Fail("3002", "Please choose a grade from 0 to 5.");
                var list = (ArrayList)reviews[b["goods_code"]];
                foreach (Hashtable r in list.Cast<Hashtable>().Where(r => S(r, "member_no") == S(m, "member_no")).ToList()) list.Remove(r);
                list.Add(new Hashtable { { "member_no", m["member_no"] }, { "member_name", m["member_name"] }, { "grade", S(q, "grade") }, { "reg_date", DateTime.Today.ToString("yyyyMMdd") } });
                return Ok(new Hashtable());
            };
            jobs["tp3033"] = q => {
                Hashtable b = book(q);
                if (b == null) return Fail("3001", "The book was not found.");
                var urls = new ArrayList();
                foreach (string kind in StudyKinds)
                    foreach (Hashtable c in chapters(b, kind))
                        foreach (Hashtable s in (ArrayList)c["sentences"])
                            foreach (DictionaryEntry e in s) {
                                string file = e.Value as string, key = (string)e.Key;
                                if (string.IsNullOrEmpty(file) || !(key.EndsWith("_nm") || key.EndsWith("_sound"))) continue;
                                foreach (string f in file.EndsWith(".mp3") ? new[] { file, Path.ChangeExtension(file, ".wav") } : new[] { file })
                                    if (!urls.Contains(ContentUrl + b["goods_code"] + "/" + f)) urls.Add(ContentUrl + b["goods_code"] + "/" + f);
                            }
                return Ok(new Hashtable { { "product_id", b["goods_code"] }, { "product_version", b["contents_version"] }, { "product_contents", urls } });
            };

            var codes = new[] { "tp4003", "tp4009", "tp4000", "tp4015", "tp4006", "tp4017" };
            for (int i = 0; i < codes.Length; i++) {
                string kind = StudyKinds[i];
                jobs[codes[i]] = q => {
                    Hashtable m = SessionMember(q), b = book(q);
                    if (m == null) return Fail("9001", "Please log in again.");
                    if (b == null) return Fail("3001", "The book was not found.");
                    Hashtable a = Ok(new Hashtable { { "chapt_open", b["chapt_open"] } });
                    // The current chapter of each kind: the first one not completed, else the last.
                    foreach (string k in StudyKinds) {
                        var cs = chapters(b, k).Cast<Hashtable>().ToList();
                        Hashtable current = cs.FirstOrDefault(c => S(result(new Hashtable(), S(c, "chapter_code"), m), "complete_yn") != "Y") ?? cs.LastOrDefault();
                        a[k + "_chapter_code"] = current == null ? "" : current["chapter_code"];
                    }
                    var list = new ArrayList();
                    foreach (Hashtable c in chapters(b, kind)) {
                        var sentences = new ArrayList();
                        foreach (Hashtable s in (ArrayList)c["sentences"])
                            sentences.Add(result(new Hashtable { { "chap_sent_cd", s["chap_sent_cd"] }, { "chap_sent_no", (sentences.Count + 1).ToString() } }, S(s, "chap_sent_cd"), m));
                        list.Add(result(new Hashtable { { "chapter_code", c["chapter_code"] }, { "chapter_no", (list.Count + 1).ToString() }, { "chapter_name", c["chapter_name"] },
                            { "sent_list", sentences } }, S(c, "chapter_code"), m));
                    }
                    a["list"] = list;
                    return a;
                };
            }
            jobs["tp4013"] = q => {
                Hashtable m = SessionMember(q), b = book(q);
                if (m == null) return Fail("9001", "Please log in again.");
                if (b == null) return Fail("3001", "The book was not found.");
                var list = new ArrayList();
                foreach (Hashtable c in chapters(b, "mov")) {
                    Hashtable r = result(Pick(c, "chapter_code", "chapter_name", "media_url", "media_title", "media_time"), S(c, "chapter_code"), m);
                    r["chapter_no"] = (list.Count + 1).ToString();
                    if (c.ContainsKey("image_url")) r["image_url"] = c["image_url"];
                    list.Add(r);
                }
                return Ok(new Hashtable { { "chapt_open", b["chapt_open"] }, { "list", list } });
            };
        }
    }
}
