// Stand-in for the game's HTTP job server: POST /tp/interface/<code>, answered from data/*.json and what the run wrote.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace GameServer {
    public partial class JobServer : IDisposable {
        const string JobPath = "/tp/interface/", ContentPath = "/content/", UploadPath = "/upload/", JsonType = "application/json; charset=utf-8";
        static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
        static readonly byte[] SilentWav = Wav(8000);

        readonly object gate = new object();
        readonly Hashtable version, notices, memberDefaults;
        readonly ArrayList companies = new ArrayList();
        readonly ArrayList members = new ArrayList();
        readonly string generalCompany;
        readonly int guestDays;
        // The codes the other screens ask for, added by their files of this class.
        readonly Dictionary<string, Func<Hashtable, Hashtable>> jobs = new Dictionary<string, Func<Hashtable, Hashtable>>();
        readonly Dictionary<string, Hashtable> loginTokens = new Dictionary<string, Hashtable>(), secureTokens = new Dictionary<string, Hashtable>();
        // What runs wrote (members, kept-login tokens, and what the screens change), kept in the state
        // folder so that a later start meets the same server; the sample data in data/ is not touched.
        readonly string stateFile;
        readonly Hashtable saved = new Hashtable();
        HttpListener listener;

        public string SessionEndpoint { get; set; }
        public int Port { get; private set; }
        public List<KeyValuePair<string, Hashtable>> Received { get; } = new List<KeyValuePair<string, Hashtable>>();

        public JobServer(string dataDir, string stateDir = null) {
            if (stateDir != null) {
                stateFile = Path.Combine(stateDir, "server-state.json");
                if (File.Exists(stateFile)) saved = (Hashtable)JsonHash.Parse(File.ReadAllText(stateFile));
            }
            version = Data(dataDir, "version");
            notices = Data(dataDir, "notices");
            Hashtable companyData = Data(dataDir, "companies"), memberData = Data(dataDir, "members");
            generalCompany = S(companyData, "general_company");
            guestDays = Convert.ToInt32(companyData["guest_days"]);
            foreach (Hashtable c in (ArrayList)companyData["list"]) companies.Add(Merge((Hashtable)companyData["defaults"], c));
            LibraryJobs(dataDir); MissionJobs(dataDir); RankingJobs(dataDir); MessageJobs(dataDir);
            FriendJobs(dataDir); ShopJobs(dataDir); BattleLobbyJobs(dataDir); MyOptionJobs(dataDir);
            StudyJobs(dataDir);
            SpeakingJobs(dataDir);
            SentenceJobs(dataDir);
            memberDefaults = (Hashtable)memberData["defaults"];
            foreach (Hashtable m in (ArrayList)memberData["list"]) members.Add(Merge(memberDefaults, m));
            members = Kept("members", members);
            var tokens = Kept("login_tokens", new Hashtable());
            foreach (Hashtable m in members) if (S(m, "login_token") != "") tokens[S(m, "login_token")] = m["member_no"];
            foreach (DictionaryEntry t in tokens) loginTokens[(string)t.Key] = members.Cast<Hashtable>().First(m => S(m, "member_no") == t.Value.ToString());
        }

        // A sample data file, data/<name>.json.
        static Hashtable Data(string dataDir, string name) {
            return (Hashtable)JsonHash.Parse(File.ReadAllText(Path.Combine(dataDir, name + ".json")));
        }

        // The kept value under key, or first as it is, kept from now on; it is written after each request.
        T Kept<T>(string key, T first) {
            if (saved.ContainsKey(key)) return (T)saved[key];
            saved[key] = first;
            return first;
        }

        void Save() {
            if (stateFile == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(stateFile));
            File.WriteAllText(stateFile, JsonHash.Write(saved));
        }

        partial void LibraryJobs(string dataDir);
        partial void MissionJobs(string dataDir);
        partial void RankingJobs(string dataDir);
        partial void MessageJobs(string dataDir);
        partial void FriendJobs(string dataDir);
        partial void ShopJobs(string dataDir);
        partial void BattleLobbyJobs(string dataDir);
        partial void MyOptionJobs(string dataDir);
        partial void StudyJobs(string dataDir);
        partial void SpeakingJobs(string dataDir);
        partial void SentenceJobs(string dataDir);

        public void Start(int port = 0) {
            for (int tries = 0; ; tries++) {
                int p = port != 0 ? port : FreePort();
                var l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try { l.Start(); listener = l; Port = p; break; }
                catch (HttpListenerException) when (port == 0 && tries < 5) { l.Close(); }
            }
            Task.Run(Loop);
        }

        public void Dispose() {
            if (listener != null) listener.Close();
            listener = null;
        }

        public string MemberNoBySecureToken(string secureToken) {
            lock (gate) return secureToken != null && secureTokens.TryGetValue(secureToken, out Hashtable m) ? S(m, "member_no") : null;
        }

        static int FreePort() {
            var t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int port = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return port;
        }

        async Task Loop() {
            HttpListener l = listener;
            while (l.IsListening) {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); } catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx) {
            HttpListenerResponse res = ctx.Response;
            try {
                string path = ctx.Request.Url.AbsolutePath;
                if (path.StartsWith(ContentPath) || path.StartsWith(UploadPath) || path.StartsWith("/contents/")) {
                    // Content files (banners, logos, sounds, the intro movie, and the content tester's files) are blank placeholders made here.
                    string ext = Path.GetExtension(path).ToLowerInvariant();
                    bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg", sound = ext == ".wav" || ext == ".mp3";
                    Send(res, 200, image ? "image/png" : sound ? "audio/wav" : "application/octet-stream", image ? BlankPng : sound ? SilentWav : new byte[0]);
                    return;
                }
                if (!path.StartsWith(JobPath)) { Send(res, 404, "text/plain", Encoding.UTF8.GetBytes("not found")); return; }
                string code = path.Substring(JobPath.Length).Trim('/');
                Hashtable fields = Fields(ctx.Request);
                lock (Received) Received.Add(new KeyValuePair<string, Hashtable>(code, fields));
                string json;
                lock (gate) {
                    Hashtable answer = Answer(code, fields);
                    json = answer == null ? null : JsonHash.Write(answer);
                    Save();
                }
                if (json == null) Send(res, 404, "text/plain", Encoding.UTF8.GetBytes("unknown job " + code));
                else Send(res, 200, JsonType, Encoding.UTF8.GetBytes(json));
            } catch (Exception e) {
                try { Send(res, 500, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(e.ToString())); } catch (Exception) { }
            }
        }

        static void Send(HttpListenerResponse res, int status, string type, byte[] body) {
            res.StatusCode = status;
            res.ContentType = type;
            res.ContentLength64 = body.Length;
            res.OutputStream.Write(body, 0, body.Length);
            res.Close();
        }

        // The request fields: a JSON object, a urlencoded or multipart form (a file part becomes
        // {filename, content_type, data (byte[])}), plus any query-string fields.
        static Hashtable Fields(HttpListenerRequest req) {
            var fields = new Hashtable();
            foreach (string k in req.QueryString.AllKeys) if (k != null) fields[k] = req.QueryString[k];
            byte[] body;
            using (var ms = new MemoryStream()) { req.InputStream.CopyTo(ms); body = ms.ToArray(); }
            string type = req.ContentType ?? "";
            if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) {
                string boundary = Regex.Match(type, "boundary=\"?([^\";]+)").Groups[1].Value;
                string text = Encoding.Latin1.GetString(body);  // one char per byte, so file bytes survive
                foreach (string part in text.Split("--" + boundary)) {
                    int split = part.IndexOf("\r\n\r\n");
                    if (split < 0) continue;
                    string head = part.Substring(0, split), data = part.Substring(split + 4);
                    if (data.EndsWith("\r\n")) data = data.Substring(0, data.Length - 2);
                    string name = Regex.Match(head, "\\bname=\"?([^\";\r\n]*)").Groups[1].Value;
                    Match file = Regex.Match(head, "\\bfilename=\"?([^\";\r\n]*)");
                    if (file.Success) fields[name] = new Hashtable { { "filename", file.Groups[1].Value },
                        { "content_type", Regex.Match(head, "Content-Type: *([^\r\n]*)", RegexOptions.IgnoreCase).Groups[1].Value }, { "data", Encoding.Latin1.GetBytes(data) } };
                    else fields[name] = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(data));
                }
            } else if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase)) {
                foreach (string pair in Encoding.UTF8.GetString(body).Split('&')) {
                    int eq = pair.IndexOf('=');
                    if (pair != "") fields[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
            } else {
                string text = Encoding.UTF8.GetString(body).Trim();
                if (text != "") foreach (DictionaryEntry e in (Hashtable)JsonHash.Parse(text)) fields[e.Key] = e.Value;
            }
            return fields;
        }

        // null = unknown code (404).
        Hashtable Answer(string code, Hashtable q) {
            switch (code) {
                case "tp1000": return Ok(new Hashtable(version));
                case "tp1010": return Login(q, false);
                case "tp1011": return Login(q, true);
                case "tp1020": string word = S(q, "search_word").Trim();
                    return CompanyList(c => S(c, "company_name").IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0);
                case "tp1021": return CompanyList(c => S(c, "goods_division") == "4");  // individual (general) membership
                case "tp1030": return Terms(q);
                case "tp1040": string email = S(q, "email").Trim();
                    return Ok(new Hashtable { { "can_yn", email != "" && email != "guest" && Member(email) == null ? "Y" : "N" } });
                case "tp1041": return SignUp(q);
                case "tp1043": Hashtable m = SessionMember(q);
                    if (m == null) return Fail("9001", "Please log in again.");
                    m["stipul_used_yn"] = "Y";
                    return Ok(new Hashtable());
                default:
                    Func<Hashtable, Hashtable> job;
                    return jobs.TryGetValue(code, out job) ? job(q) : null;
            }
        }

        // tp1010 (email + password, or the new-guest pair "guest"/"12345") and tp1011 (email + login token).
        Hashtable Login(Hashtable q, bool byToken) {
            string email = S(q, "member_email");
            Hashtable m;
            bool keepToken = true;
            if (byToken) {
                loginTokens.TryGetValue(S(q, "login_token"), out m);
                if (m == null || !string.Equals(S(m, "member_email"), email, StringComparison.OrdinalIgnoreCase))
                    return Fail("1004", "Your saved login is no longer valid.\\rPlease log in again.");
            } else if (email == "guest" && S(q, "member_pwd") == "12345") {
                m = NewGuest();
            } else {
                m = Member(email);
                if (m == null || S(m, "login_type") == "guest") return Fail("1002", "This email is not registered.");
                if (S(m, "member_pwd") != S(q, "member_pwd")) return Fail("1003", "The password is wrong.\\rPlease check it and try again.");
                keepToken = S(q, "token_yn") == "Y";
            }
            if (S(m, "login_type") == "guest") {
                if (S(m, "became_member_yn") == "Y") return Fail("1008", "This guest has become a member.\nWould you like to sign up or log in as a member?");
                if (Days(S(m, "expire_date")) < 0) return Fail("1001", "The guest period is over.");
            }
            Hashtable co = Company(S(m, "company_code"));
            Hashtable a = Ok(Pick(notices, "notice_list", "mission_list", "image_list", "sns_message"));
            foreach (DictionaryEntry e in Pick(co, "company_option", "b2c_yn", "homepage_url", "company_phone", "company_email", "app_type")) a[e.Key] = e.Value;
            foreach (DictionaryEntry e in Pick(m, "member_option", "login_type", "country_code", "stipul_used_yn")) a[e.Key] = e.Value;
            a["login_member_no"] = m["member_no"];
            a["login_member_email"] = m["member_email"];
            if (keepToken) {
                // A new token replaces the member's old ones.
                foreach (string old in loginTokens.Where(e => e.Value == m).Select(e => e.Key).ToList()) { loginTokens.Remove(old); ((Hashtable)saved["login_tokens"]).Remove(old); }
                m["login_token"] = "";
                string t = Token(); loginTokens[t] = m; ((Hashtable)saved["login_tokens"])[t] = m["member_no"]; a["login_token"] = t;
            }
            string secure = Token();
            secureTokens[secure] = m;
            a["secure_token"] = secure;
            a["session_server_ep"] = SessionEndpoint ?? "";
            a["expire_days"] = Math.Max(0, Days(S(m, "expire_date") != "" ? S(m, "expire_date") : S(co, "expire_date")));
            return a;
        }

        Hashtable NewGuest() {
            int n = 1;
            while (Member("guest" + n.ToString("D4") + "@example.com") != null) n++;
            return AddMember(new Hashtable { { "member_email", "guest" + n.ToString("D4") + "@example.com" }, { "member_pwd", "" },
                { "member_name", "Guest" + n.ToString("D4") }, { "company_code", generalCompany }, { "login_type", "guest" },
                { "member_option", new Hashtable { { "battle_invite_yn", "N" } } },
                { "expire_date", DateTime.Today.AddDays(guestDays).ToString("yyyyMMdd") } });
        }

        Hashtable CompanyList(Predicate<Hashtable> match) {
            var list = new ArrayList();
            foreach (Hashtable c in companies) if (match(c)) list.Add(Row(c));
            return Ok(new Hashtable { { "list", list } });
        }

        static Hashtable Row(Hashtable c) {
            return Pick(c, "company_code", "company_name", "homepage_url", "logo_image", "goods_division", "office_num_yn");
        }

        // With company_code (sign-up; empty = the general company): that company's terms. Without: the
        // logged-in member's company terms plus company_info.
        Hashtable Terms(Hashtable q) {
            bool signUp = q.ContainsKey("company_code");
            Hashtable c;
            if (signUp) {
                c = Company(S(q, "company_code") == "" ? generalCompany : S(q, "company_code"));
                if (c == null) return Fail("1007", "The academy was not found.");
            } else {
                Hashtable m = SessionMember(q);
                if (m == null) return Fail("9001", "Please log in again.");
                c = Company(S(m, "company_code"));
            }
            Hashtable a = Ok(Pick(c, "terms_of_serv", "privacy_txt"));
            if (!signUp) a["company_info"] = Row(c);
            return a;
        }

        Hashtable SignUp(Hashtable q) {
            string email = S(q, "member_email").Trim(), code = S(q, "company_code"), type = S(q, "member_type");
            Hashtable c = Company(code == "" ? generalCompany : code);
            if (email == "" || S(q, "member_pwd") == "" || S(q, "member_name").Trim() == "") return Fail("1006", "Please enter your name, email and password.");
            if (type != "1" && type != "2" && type != "4") return Fail("1006", "Please choose student, parent or teacher.");
            if (c == null) return Fail("1007", "The academy was not found.");
            if (S(c, "office_num_yn") == "Y" && S(q, "com_emp_no").Trim() == "") return Fail("1006", "Please enter your employee number.");
            if (email == "guest" || Member(email) != null) return Fail("1005", "This email is already used.");
            AddMember(new Hashtable { { "member_email", email }, { "member_pwd", S(q, "member_pwd") }, { "member_name", S(q, "member_name").Trim() },
                { "company_code", c["company_code"] }, { "member_type", type }, { "login_type", c["login_type"] },
                { "country_code", S(q, "country_code") == "" ? "KR" : S(q, "country_code") }, { "com_emp_no", S(q, "com_emp_no") } });
            return Ok(new Hashtable { { "need_email_auth_yn", "N" } });
        }

        Hashtable AddMember(Hashtable fields) {
            int last = 0;
            foreach (Hashtable m in members) last = Math.Max(last, int.Parse(S(m, "member_no")));
            fields["member_no"] = (last + 1).ToString();
            Hashtable member = Merge(memberDefaults, fields);
            members.Add(member);
            return member;
        }

        Hashtable Member(string email) {
            foreach (Hashtable m in members) if (email != "" && string.Equals(S(m, "member_email"), email, StringComparison.OrdinalIgnoreCase)) return m;
            return null;
        }

        Hashtable Company(string code) {
            foreach (Hashtable c in companies) if (S(c, "company_code") == code) return c;
            return null;
        }

        Hashtable SessionMember(Hashtable q) {
            return secureTokens.TryGetValue(S(q, "secure_token"), out Hashtable m) ? m : null;
        }

        static Hashtable Ok(Hashtable answer) {
            answer["result_code"] = "0000";
            answer["result_message"] = "";
            return answer;
        }

        static Hashtable Fail(string code, string message) {
            return new Hashtable { { "result_code", code }, { "result_message", message } };
        }

        static string S(Hashtable h, string key) {
            object v = h[key];
            return v == null ? "" : v.ToString();
        }

        static Hashtable Pick(Hashtable h, params string[] keys) {
            var r = new Hashtable();
            foreach (string k in keys) r[k] = h[k];
            return r;
        }

        // A deep copy of a, with b's values over it (nested objects merged key by key).
        static Hashtable Merge(Hashtable a, Hashtable b) {
            var r = new Hashtable();
            foreach (Hashtable src in new[] { a, b })
                foreach (DictionaryEntry e in src) r[e.Key] = e.Value is Hashtable h ? Merge(r[e.Key] as Hashtable ?? new Hashtable(), h) : e.Value;
            return r;
        }

        // Days from today to a yyyyMMdd date (negative once it is past).
        static int Days(string yyyyMMdd) {
            return (DateTime.ParseExact(yyyyMMdd, "yyyyMMdd", CultureInfo.InvariantCulture) - DateTime.Today).Days;
        }

        static string Token() {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        // One second of 16-bit mono silence at 8 kHz.
        static byte[] Wav(int samples) {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + samples * 2); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(samples * 2); w.Write(new byte[samples * 2]);
            w.Flush();
            return ms.ToArray();
        }
    }
}
