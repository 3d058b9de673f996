// Stand-in for the job server's game items: tp1111 (the member's items of an item_type, with counts), tp1113 (uses one).
using System;
using System.Collections;
using System.IO;

namespace GameServer {
    public partial class JobServer {
        partial void ItemJobs(string dataDir) {
            var data = (Hashtable)JsonHash.Parse(File.ReadAllText(Path.Combine(dataDir, "items.json")));
            var held = Kept("items_held", (Hashtable)data["held"]);
            Func<Hashtable, Hashtable> mine = m => (Hashtable)(held[S(m, "member_no")] ?? (held[S(m, "member_no")] = new Hashtable()));
            jobs["tp1111"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                var list = new ArrayList();
                foreach (Hashtable item in (ArrayList)data["items"])
                    if (S(item, "item_type") == S(q, "item_type")) {
                        Hashtable row = Pick(item, "item_seq", "item_effect", "item_name");
                        row["item_count"] = S(mine(m), S(item, "item_seq")) == "" ? "0" : S(mine(m), S(item, "item_seq"));
                        list.Add(row);
                    }
                return Ok(new Hashtable { { "list", list } });
            };
            jobs["tp1113"] = q => {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                Hashtable counts = mine(m);
                long left = Convert.ToInt64(counts[S(q, "item_seq")] ?? 0L);
                if (left <= 0) return Fail("1113", "You have none of this item left.");
                counts[S(q, "item_seq")] = left - 1;
                return Ok(new Hashtable());
            };
        }
    }
}
