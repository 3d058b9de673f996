// Stand-in for the job server's library codes, from data/library.json.
// tp3000: the categories. tp3020 (a code picked here: the game's files do not name it) is the book list
// that the book list panel (TP300_BookListPanel.BookListInit) asks for:
//   request  my_yn (Y = the member's own books, else every book)
//   answer   result_code; list [{goods_code, goods_name, complete_yn, sample_yn, recommend_yn (the row's badge),
//            pay_yn (N = free: unlocked, with its badge), video_yn (Y = a reading video book)}]
using System.Collections;
using System.IO;

namespace GameServer {
    public partial class JobServer {
        partial void LibraryJobs(string dataDir) {
            var library = (Hashtable)JsonHash.Parse(File.ReadAllText(Path.Combine(dataDir, "library.json")));
            jobs["tp3000"] = q => Ok(new Hashtable { { "list", library["categories"] } });
            jobs["tp3020"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                var mine = ((Hashtable)library["my_books"])[S(m, "member_no")] as ArrayList ?? new ArrayList();
                var list = new ArrayList();
                foreach (Hashtable book in (ArrayList)library["books"])
                    if (S(q, "my_yn") != "Y" || mine.Contains(book["goods_code"])) list.Add(book);
                return Ok(new Hashtable { { "list", list } });
            };
        }
    }
}
