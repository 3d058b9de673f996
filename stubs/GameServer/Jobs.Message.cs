// Stand-in for the job server's message codes: the notice board (tp2000, tp2010) and letters between members: the
// inbox (tp2020), reading (tp2032), deleting (tp2031), blocking a sender (tp2030) and writing (tp2040). Letters and
// blocks are kept ("letters", "blocks").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
    public partial class JobServer {
        partial void MessageJobs(string dataDir) {
            var data = Data(dataDir, "messages");
            var notices = (ArrayList)data["notices"];
            ArrayList letters = Kept("letters", (ArrayList)data["letters"]);
            Hashtable blocks = Kept("blocks", new Hashtable());  // member_no: the senders it blocked
            ArrayList Blocked(string no) => blocks[no] as ArrayList ?? new ArrayList();
            // A member's letters: addressed to it and not from a member it blocked, newest first.
            IEnumerable<Hashtable> Inbox(Hashtable m) => letters.Cast<Hashtable>()
                .Where(l => S(l, "target_member_no") == S(m, "member_no") && !Blocked(S(m, "member_no")).Contains(S(l, "member_no")))
                .OrderByDescending(l => S(l, "reg_date")).ThenByDescending(l => long.Parse(S(l, "message_seq")));
            Hashtable Letter(Hashtable m, Hashtable q) => Inbox(m).FirstOrDefault(l => S(l, "message_seq") == S(q, "message_seq"));

            // tp2000: every notice; tab_info counts them and the member's unread letters.
            jobs["tp2000"] = Signed((q, m) => Ok(new Hashtable { { "list", notices },
                { "tab_info", new Hashtable { { "notice_count", notices.Count }, { "message_count", Inbox(m).Count(l => S(l, "read_yn") != "Y") } } } }));
            jobs["tp2010"] = Signed((q, m) => {
                Hashtable n = notices.Cast<Hashtable>().FirstOrDefault(x => S(x, "article_seq") == S(q, "article_seq"));
                return n == null ? Fail("2010", "The notice was not found.") : Ok(new Hashtable(n));
            });
            // tp2020: each letter with its sender's row (member_no is the sender).
            jobs["tp2020"] = Signed((q, m) => {
                var list = new ArrayList();
                foreach (Hashtable l in Inbox(m))
                    list.Add(Merge(MemberRow(MemberNo(S(l, "member_no")) ?? new Hashtable()), Pick(l, "message_seq", "member_no", "message_text", "reg_date", "read_yn")));
                return Ok(new Hashtable { { "list", list } });
            });
            jobs["tp2031"] = Signed((q, m) => {
                var seqs = (q["seq_list"] as ArrayList ?? new ArrayList()).OfType<Hashtable>().Select(h => S(h, "message_seq")).ToList();
                foreach (Hashtable l in Inbox(m).Where(l => seqs.Contains(S(l, "message_seq"))).ToList()) letters.Remove(l);
                return Ok(new Hashtable());
            });
            jobs["tp2032"] = Signed((q, m) => {
                Hashtable l = Letter(m, q);
                if (l == null) return Fail("2032", "The letter was not found.");
                l["read_yn"] = "Y";
                return Ok(new Hashtable());
            });
            jobs["tp2030"] = Signed((q, m) => {
                Hashtable from = MemberNo(S(q, "block_member_no"));
                if (from == null || from == m) return Fail("2030", "The member was not found.");
                if (!blocks.ContainsKey(S(m, "member_no"))) blocks[S(m, "member_no")] = new ArrayList();
                if (!Blocked(S(m, "member_no")).Contains(S(from, "member_no"))) Blocked(S(m, "member_no")).Add(S(from, "member_no"));
                return Ok(new Hashtable { { "permanent_yn", "Y" } });
            });
            jobs["tp2040"] = Signed((q, m) => {
                Hashtable to = MemberNo(S(q, "target_member_no"));
                if (to == null || to == m) return Fail("2040", "The member was not found.");
                if (S(q, "message_text").Trim() == "") return Fail("2040", "Please write your letter.");
                long seq = letters.Cast<Hashtable>().Select(l => long.Parse(S(l, "message_seq"))).DefaultIfEmpty(0).Max() + 1;
                letters.Add(new Hashtable { { "message_seq", seq.ToString() }, { "member_no", S(m, "member_no") }, { "target_member_no", S(to, "member_no") },
                    { "message_text", S(q, "message_text") }, { "reg_date", DateTime.Now.ToString("yyyyMMddHHmmss") }, { "read_yn", "N" } });
                return Ok(new Hashtable());
            });
        }

        // A job for a logged-in member: job(request, member), else the server's "log in again".
        Func<Hashtable, Hashtable> Signed(Func<Hashtable, Hashtable, Hashtable> job) {
            return q => SessionMember(q) is Hashtable m ? job(q, m) : Fail("9001", "Please log in again.");
        }

        Hashtable MemberNo(string no) {
            return members.Cast<Hashtable>().FirstOrDefault(m => S(m, "member_no") == no);
        }
    }
}
