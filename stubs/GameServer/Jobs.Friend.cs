// Stand-in for the job server's friend codes: the member's friends, with the count of new ones.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace GameServer {
    public partial class JobServer {
        partial void FriendJobs(string dataDir) {
            var data = (Hashtable)JsonHash.Parse(File.ReadAllText(Path.Combine(dataDir, "friends.json")));
            var today = (Hashtable)data["today_message"];
            // Who added whom: a member's friends are the members it added; a new friend added it first.
            var added = new Dictionary<string, List<string>>();
            foreach (DictionaryEntry e in (Hashtable)data["friends"]) {
                added[(string)e.Key] = new List<string>();
                foreach (object no in (ArrayList)e.Value) added[(string)e.Key].Add(no.ToString());
            }
            List<string> Added(string no) => added.TryGetValue(no, out List<string> l) ? l : new List<string>();
            Hashtable Row(Hashtable f) {
                Hashtable r = Pick(f, "member_no", "member_name", "member_email");
                r["company_name"] = S(Company(S(f, "company_code")) ?? new Hashtable(), "company_name");
                r["today_message"] = S(today, S(f, "member_no"));
                return r;
            }
            // tp2070: the member's friends; tab_info.new_friend_count = members who added it and are not yet its friends.
            jobs["tp2070"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                string me = S(m, "member_no");
                var list = new ArrayList();
                int fresh = 0;
                foreach (Hashtable f in members) {
                    string no = S(f, "member_no");
                    if (Added(me).Contains(no)) list.Add(Row(f));
                    else if (Added(no).Contains(me)) fresh++;
                }
                return Ok(new Hashtable { { "list", list }, { "tab_info", new Hashtable { { "new_friend_count", fresh } } } });
            };
        }
    }
}
