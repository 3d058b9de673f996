// Stand-in for the job server's friend codes: the member's friends (tp2070), new friends (tp2071), recommended
// members (tp2072), adding (tp2073) and deleting (tp2074) friends, and the member search (tp2075). Who added whom
// is kept ("friends"); each list's tab_info counts the new friends.
using System;
using System.Collections;

namespace GameServer {
    public partial class JobServer {
        Hashtable todayMessages;

        partial void FriendJobs(string dataDir) {
            var data = Data(dataDir, "friends");
            todayMessages = (Hashtable)data["today_message"];
            // A member's friends are the members it added; a new friend added it first.
            Hashtable added = Kept("friends", (Hashtable)data["friends"]);
            ArrayList Added(Hashtable m) => added[S(m, "member_no")] as ArrayList ?? new ArrayList();
            bool IsNew(Hashtable me, Hashtable f) => Added(f).Contains(S(me, "member_no")) && !Added(me).Contains(S(f, "member_no"));
            // Who may be added: a member, not a guest nor a friend yet; of another academy only where the
            // member's academy allows friends across academies (world_friend_yn).
            bool Open(Hashtable me, Hashtable f) => f != me && S(f, "login_type") != "guest" && !Added(me).Contains(S(f, "member_no"))
                && (S(f, "company_code") == S(me, "company_code") || S((Hashtable)Company(S(me, "company_code"))["company_option"], "world_friend_yn") != "N");
            Hashtable List(Hashtable me, Func<Hashtable, bool> which) {
                var list = new ArrayList();
                int fresh = 0;
                foreach (Hashtable f in members) {
                    if (which(f)) list.Add(MemberRow(f));
                    if (IsNew(me, f)) fresh++;
                }
                return Ok(new Hashtable { { "list", list }, { "tab_info", new Hashtable { { "new_friend_count", fresh } } } });
            }
            jobs["tp2070"] = Signed((q, me) => List(me, f => Added(me).Contains(S(f, "member_no"))));
            jobs["tp2071"] = Signed((q, me) => List(me, f => IsNew(me, f)));
            jobs["tp2072"] = Signed((q, me) => List(me, f => Open(me, f) && !IsNew(me, f)));
            jobs["tp2073"] = Signed((q, me) => {
                Hashtable f = MemberNo(S(q, "target_member_no"));
                if (f == null || f == me) return Fail("2073", "The member was not found.");
                if (!added.ContainsKey(S(me, "member_no"))) added[S(me, "member_no")] = new ArrayList();
                if (!Added(me).Contains(S(f, "member_no"))) Added(me).Add(S(f, "member_no"));
                return Ok(new Hashtable());
            });
            jobs["tp2074"] = Signed((q, me) => {
                foreach (Hashtable t in q["target_list"] as ArrayList ?? new ArrayList()) Added(me).Remove(S(t, "target_member_no"));
                return Ok(new Hashtable());
            });
            // search_type NAME or EMAIL looks in that field, ALL in both.
            jobs["tp2075"] = Signed((q, me) => {
                string word = S(q, "search_word").Trim(), type = S(q, "search_type");
                if (word == "") return Fail("2075", "Please enter a search word.");
                Func<string, bool> has = s => s.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0;
                return List(me, f => Open(me, f) && ((type != "EMAIL" && has(S(f, "member_name"))) || (type != "NAME" && has(S(f, "member_email")))));
            });
        }

        // A member as the friend and letter lists show it.
        Hashtable MemberRow(Hashtable f) {
            Hashtable r = Pick(f, "member_no", "member_name", "member_email");
            r["company_name"] = S(Company(S(f, "company_code")) ?? new Hashtable(), "company_name");
            r["today_message"] = TodayMessage(f);
            return r;
        }

        // What the member last wrote with tp1060, else its message in the sample data.
        string TodayMessage(Hashtable m) {
            return m.ContainsKey("today_message") ? S(m, "today_message") : S(todayMessages, S(m, "member_no"));
        }
    }
}
