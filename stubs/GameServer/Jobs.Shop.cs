// Stand-in for the job server's shop, from data/shop.json: points and level (on the member), the letter cards
// and items each member holds (kept in the player's data folder), bought with points.
//   tp1090 the member's member_point and member_level
//   tp1112 buys item_seq (refused when the points do not reach its item_point)
//   tp1111 the member's items for the study tray: item_type (1 study, 2 battle) and chap_serv_type pick them;
//          list [{item_seq, item_effect, item_count}]
//   tp1113 uses one of the member's item_seq (refused when none is left)
// Codes picked here (the game's files do not name them):
//   tp1080 the card shop: correct_word (the word of the member's level; "" at the top level), card_point (a
//          card's price), list [{card_char, card_count}] of the cards held and of each letter of the word (0 when none is held)
//   tp1081 buys the card card_char; when it completes the word its letters are used up and the level rises:
//          levelup_yn Y, member_level (the level left), correct_word
//   tp1110 the items: list [{item_seq, item_name, item_effect, item_level, item_point, new_yn, item_type
//          ("1", "2" or "1,2"), voca_yn, svoca_yn, gram_yn, lc_yn, speak_yn, dic_yn, contents, item_image, item_count}]
using System;
using System.Collections;
using System.Linq;

namespace GameServer {
    public partial class JobServer {
        partial void ShopJobs(string dataDir) {
            var data = Data(dataDir, "shop");
            var words = (ArrayList)data["words"];
            var items = ((ArrayList)data["items"]).Cast<Hashtable>().ToList();
            var held = Kept("shop_held", (Hashtable)data["held"]);
            long N(Hashtable h, string key) => h[key] == null ? 0 : Convert.ToInt64(h[key]);
            // The member's cards or items, by letter or item_seq.
            Hashtable Held(Hashtable m, string kind) {
                var mine = held[S(m, "member_no")] as Hashtable ?? (Hashtable)(held[S(m, "member_no")] = new Hashtable());
                return mine[kind] as Hashtable ?? (Hashtable)(mine[kind] = new Hashtable());
            }
            string Word(Hashtable m) {
                long level = N(m, "member_level");
                return level >= 1 && level <= words.Count ? (string)words[(int)level - 1] : "";
            }
            // Takes the price from the member's points; false when they are too few.
            bool Pay(Hashtable m, long price) {
                if (N(m, "member_point") < price) return false;
                m["member_point"] = N(m, "member_point") - price;
                return true;
            }
            Func<Hashtable, Hashtable> ForMember(Func<Hashtable, Hashtable, Hashtable> answer) => q => {
                Hashtable m = SessionMember(q);
                return m == null ? Fail("9001", "Please log in again.") : answer(m, q);
            };
            jobs["tp1090"] = ForMember((m, q) => Ok(new Hashtable { { "member_point", N(m, "member_point") }, { "member_level", N(m, "member_level") } }));
            jobs["tp1080"] = ForMember((m, q) => {
                var list = new ArrayList();
                Hashtable cards = Held(m, "cards");
                foreach (string c in cards.Keys.Cast<string>().Union(Word(m).Select(x => x.ToString()))) list.Add(new Hashtable { { "card_char", c }, { "card_count", N(cards, c) } });
                return Ok(new Hashtable { { "correct_word", Word(m) }, { "card_point", data["card_point"] }, { "list", list } });
            });
            jobs["tp1081"] = ForMember((m, q) => {
                string card = S(q, "card_char").ToUpperInvariant(), word = Word(m);
                Hashtable cards = Held(m, "cards");
                if (word == "" || card.Length != 1 || card[0] < 'A' || card[0] > 'Z') return Fail("1081", "This card is not on sale.");
                if (!Pay(m, N(data, "card_point"))) return Fail("1082", "You do not have enough points.");
                cards[card] = N(cards, card) + 1;
                Hashtable a = Ok(new Hashtable { { "levelup_yn", "N" } });
                if (word.All(c => N(cards, c.ToString()) >= word.Count(x => x == c))) {
                    foreach (char c in word) cards[c.ToString()] = N(cards, c.ToString()) - 1;
                    a["levelup_yn"] = "Y";
                    a["member_level"] = m["member_level"];
                    a["correct_word"] = word;
                    m["member_level"] = N(m, "member_level") + 1;
                }
                return a;
            });
            jobs["tp1110"] = ForMember((m, q) => {
                var list = new ArrayList();
                foreach (Hashtable i in items) list.Add(Merge(i, new Hashtable { { "item_count", N(Held(m, "items"), S(i, "item_seq")) } }));
                return Ok(new Hashtable { { "list", list } });
            });
            jobs["tp1112"] = ForMember((m, q) => {
                Hashtable item = items.FirstOrDefault(i => S(i, "item_seq") == S(q, "item_seq"));
                if (item == null) return Fail("1112", "This item is not on sale.");
                if (!Pay(m, N(item, "item_point"))) return Fail("1082", "You do not have enough points.");
                Held(m, "items")[S(item, "item_seq")] = N(Held(m, "items"), S(item, "item_seq")) + 1;
                return Ok(new Hashtable());
            });
            jobs["tp1113"] = ForMember((m, q) => {
                Hashtable mine = Held(m, "items");
                if (N(mine, S(q, "item_seq")) <= 0) return Fail("1113", "You have none of this item left.");
                mine[S(q, "item_seq")] = N(mine, S(q, "item_seq")) - 1;
                return Ok(new Hashtable());
            });
            jobs["tp1111"] = ForMember((m, q) => {
                string kind;
                if (ServiceKinds.TryGetValue(S(q, "chap_serv_type"), out kind)) kind += "_yn";
                var list = new ArrayList();
                foreach (Hashtable i in items)
                    if (S(i, "item_type").Split(',').Contains(S(q, "item_type")) && kind != null && S(i, kind) == "Y")
                        list.Add(new Hashtable { { "item_seq", i["item_seq"] }, { "item_effect", i["item_effect"] }, { "item_count", N(Held(m, "items"), S(i, "item_seq")) } });
                return Ok(new Hashtable { { "list", list } });
            });
        }
    }
}
