// Stand-in for the job server's member options: tp1053 saves the fields it is sent (game types, tutorial marks, battle invitations, the battle book and service).
using System.Collections;

namespace GameServer {
    public partial class JobServer {
        partial void MyOptionJobs(string dataDir) {
            jobs["tp1053"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                foreach (DictionaryEntry e in q)
                    if ((string)e.Key != "secure_token") ((Hashtable)m["member_option"])[e.Key] = e.Value == null ? "" : e.Value.ToString();
                return Ok(new Hashtable());
            };
        }
    }
}
