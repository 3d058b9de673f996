// Stand-in for the job server's message codes: the notice board, with the tab counts.
using System.Collections;
using System.IO;

namespace GameServer {
    public partial class JobServer {
        partial void MessageJobs(string dataDir) {
            var data = (Hashtable)JsonHash.Parse(File.ReadAllText(Path.Combine(dataDir, "messages.json")));
            var notices = (ArrayList)data["notices"];
            var letters = (ArrayList)data["letters"];
            // tp2000: every notice; tab_info counts them and the member's unread letters.
            jobs["tp2000"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                int unread = 0;
                foreach (Hashtable l in letters) if (S(l, "target_member_no") == S(m, "member_no") && S(l, "read_yn") != "Y") unread++;
                return Ok(new Hashtable { { "list", notices }, { "tab_info", new Hashtable { { "notice_count", notices.Count }, { "message_count", unread } } } });
            };
        }
    }
}
