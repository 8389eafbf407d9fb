// Stand-ins for the web servers that the scripts reach through WWW (registered in StandIns.WebHosts by
// default, from WebHosts' static constructor through Install()):
//  - assets.example: the remote parameters file, at any path (ParametersJson, which a
//    test may change, or the file named by the environment variable GAME_PARAMETERS_FILE when it exists),
//    read by ParametersManager into RemoteParameters;
//  - google.com: the connectivity probe of RewardBalloonPanel (any page means "online");
//  - mail-register.example: GameManager.RegisterEmail's "/?mail=address" register (records the address);
//  - highscore.example: the score page ?lang=..&data=<base64 JSON of the stats>
//    that FBManager builds for a share (decodes and records the stats, answers them as a page);
//  - game-page.example: the game's page linked by a share.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.Json;

namespace StandIns
{
    public static class WebServices
    {
        public const string ParametersHost = "assets.example";

        /// <summary>The balance values the server publishes (JSON of RemoteParameters fields; absent
        /// fields keep the game's defaults). The default equals the game's built-in values.</summary>
        public static string ParametersJson = DefaultParametersJson;
        public const string DefaultParametersJson =
            "{\"IDVersion\":1,\"monsterGoldMultiplier\":0.02,\"monsterHPMultiplier\":18.5,\"BossGold\":1.0," +
            "\"softCurrencyRewardedAdMultiplier\":30.0,\"ShowInterstitialAfterLevel\":45,\"ShowInterstitialFrequency\":10," +
            "\"offlineGoldMultiplier\":1.0,\"BossMultiplierSequence\":[2.0,4.0,6.0,7.0,10.0]}";

        /// <summary>E-mail addresses registered, in order, each once.</summary>
        public static readonly List<string> RegisteredEmails = new List<string>();
        /// <summary>Score pages asked for: the language and the decoded stats JSON.</summary>
        public static readonly List<KeyValuePair<string, string>> ScorePages = new List<KeyValuePair<string, string>>();

        public static void Install()
        {
            WebHosts.Register(ParametersHost, path =>
            {
                string file = Environment.GetEnvironmentVariable("GAME_PARAMETERS_FILE");
                return !string.IsNullOrEmpty(file) && System.IO.File.Exists(file) ? System.IO.File.ReadAllText(file) : ParametersJson;
            });
            WebHosts.Register("google.com", path => "<html><head><title>Search</title></head><body>Search</body></html>");
            WebHosts.Register("mail-register.example", path =>
            {
                string mail = Query(path, "mail");
                if (string.IsNullOrWhiteSpace(mail) || !mail.Contains("@"))
                    throw new InvalidOperationException("400 Bad Request");
                if (!RegisteredEmails.Contains(mail)) RegisteredEmails.Add(mail);
                return "OK";
            });
            WebHosts.Register("highscore.example", path =>
            {
                string json;
                try { json = Encoding.UTF8.GetString(Convert.FromBase64String(Query(path, "data") ?? string.Empty)); }
                catch (FormatException) { throw new InvalidOperationException("400 Bad Request"); }
                var page = new StringBuilder("<html><body><h1>High score</h1><ul>");
                using (var doc = JsonDocument.Parse(json))
                    foreach (var p in doc.RootElement.EnumerateObject())
                        page.Append("<li>").Append(WebUtility.HtmlEncode(p.Name)).Append(": ").Append(WebUtility.HtmlEncode(p.Value.ToString())).Append("</li>");
                ScorePages.Add(new KeyValuePair<string, string>(Query(path, "lang"), json));
                return page.Append("</ul></body></html>").ToString();
            });
            WebHosts.Register("game-page.example", path => "<html><body>The game's page</body></html>");
        }

        /// <summary>A query value, unescaped ('+' stands for a space, as WWW.EscapeURL writes it).</summary>
        static string Query(string pathAndQuery, string name)
        {
            int q = pathAndQuery.IndexOf('?');
            if (q < 0) return null;
            foreach (string pair in pathAndQuery.Substring(q + 1).Split('&'))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                if (key == name) return WebUtility.UrlDecode(eq < 0 ? string.Empty : pair.Substring(eq + 1));
            }
            return null;
        }
    }
}
