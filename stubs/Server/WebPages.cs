// Stand-in for the game's web-view pages: each page answers with the JSON message that the page would
// send back to the game through Unity.call, computed from the query and the user's state.
// A page has no input here: what the player would enter comes as query parameters, which the game's own URL
// lacks, so they are added from Defaults (the server's command line) and Next (set by a test, used once):
//   Login/signup_index   cancel=1 → cancel; state=N → that state;  otherwise a new Smile ID (state 3)
//   Login/input          smile_id=ID (default: the newest account); cancel=1; an unknown ID → state 0
//   Option/index         bgm, se, lang, name (stored in the account), tutorial (this answer only)
//   Term/shikin, Term/tokusho   state=N (default 1 = OK)
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using UnityEngine;

public class WebPages
{
    // ページ名 → いつも足すクエリ ("cancel=1", "smile_id=SX00000001", "bgm=1&se=0&name=Jack")
    public static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>();
    // ページ名 → 次に開いた時だけ足すクエリ
    public static readonly Dictionary<string, string> Next = new Dictionary<string, string>();

    const int STATE_NONE = 0, STATE_LOGIN = 1, STATE_CREATE_SX = 3, STATE_CANCEL = 5;

    readonly ApiServer api_;

    public WebPages(ApiServer api)
    {
        api_ = api;
    }

    [System.Serializable]
    class OptionAnswer
    {
        public int bgm;
        public int se;
        public string lang;
        public string name;
        public int tutorial;
    }

    // 該当するページがなければ null
    public string Handle(string page, NameValueCollection query)
    {
        var q = new Dictionary<string, string>();
        foreach (string key in query.AllKeys)
            if (key != null) q[key] = query[key];
        lock (Next)
        {
            if (Defaults.TryGetValue(page, out var always)) Merge(q, always);
            if (Next.Remove(page, out var once)) Merge(q, once);
        }
        var state = api_.State;
        switch (page)
        {
            case "Login/signup_index":
                {
                    if (Flag(q, "cancel")) return Answer(STATE_CANCEL, "");
                    string smile;
                    do smile = "SX" + (state.NextSmile++).ToString("D8", CultureInfo.InvariantCulture);
                    while (state.FindBySmileId(smile) != null);
                    state.Issued[smile] = Get(q, "country", "");
                    state.Save();
                    return Answer(Int(q, "state", STATE_CREATE_SX), smile);
                }
            case "Login/input":
                {
                    if (Flag(q, "cancel")) return Answer(STATE_CANCEL, "");
                    var user = q.TryGetValue("smile_id", out var id) ? state.FindBySmileId(id) : state.Latest();
                    if (user == null) return JsonParts.Obj(("state", STATE_NONE)).Text;
                    return Answer(Int(q, "state", STATE_LOGIN), user.SmileId);
                }
            case "Option/index":
                {
                    state.Users.TryGetValue(Get(q, "hash", ""), out var user);
                    var answer = new OptionAnswer
                    {
                        bgm = Int(q, "bgm", user?.Bgm ?? 1),
                        se = Int(q, "se", user?.Se ?? 1),
                        lang = Get(q, "lang", user?.Lang ?? ""),
                        name = Get(q, "name", user?.Name ?? ""),
                        tutorial = Int(q, "tutorial", 0),
                    };
                    if (user != null)
                    {
                        user.Bgm = answer.bgm;
                        user.Se = answer.se;
                        user.Lang = answer.lang;
                        user.Name = answer.name;
                        state.Save();
                    }
                    return JsonUtility.ToJson(answer);
                }
            case "Term/shikin":
            case "Term/tokusho":
                return JsonParts.Obj(("state", Int(q, "state", 1))).Text;
        }
        return null;
    }

    static string Answer(int state, string smile_id) => JsonParts.Obj(("state", state), ("smile_id", smile_id)).Text;

    static void Merge(Dictionary<string, string> q, string extra)
    {
        foreach (var pair in (extra ?? "").Split('&', ','))
        {
            int eq = pair.IndexOf('=');
            if (pair.Length == 0) continue;
            q[System.Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "1" : System.Uri.UnescapeDataString(pair.Substring(eq + 1));
        }
    }

    static string Get(Dictionary<string, string> q, string key, string fallback) => q.TryGetValue(key, out var v) && v != null ? v : fallback;

    static int Int(Dictionary<string, string> q, string key, int fallback) =>
        q.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : fallback;

    static bool Flag(Dictionary<string, string> q, string key) => Int(q, key, 0) != 0;
}
