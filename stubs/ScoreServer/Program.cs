// Stand-in for the game's score server: players and best scores kept in memory, served on 127.0.0.1:PORT (the first argument).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using SimpleJSON;

static class Program
{
    class Player
    {
        public string socialId, name, imageUrl, version;
        public int score;
    }

    // Rows in each highscore answer, the asked-for rank about in the middle.
    const int Window = 10;

    // In registration order; the ranking sort is stable, so of equal scores the earlier player ranks first.
    static readonly List<Player> players = new List<Player>();

    static void Main(string[] args)
    {
        string prefix = "http://127.0.0.1:" + args[0] + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("listening on " + prefix);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            int status = 200;
            string answer;
            string endpoint = Path.GetFileName(context.Request.Url.AbsolutePath);
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string field = HttpUtility.ParseQueryString(body)["postfield"];
                JSONNode request = JSON.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(field)));
                answer = Handle(endpoint, request);
            }
            catch (Exception e)
            {
                status = 400;
                answer = "error: " + e.Message;
            }
            Console.WriteLine(endpoint + " -> " + status + " " + answer);
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    static string Handle(string endpoint, JSONNode request)
    {
        string version = request["version"], id = request["social_id"], score = request["score"];
        switch (endpoint)
        {
            case "userlogin.php":
                {
                    string name = request["name"], imageUrl = request["image_url"];
                    CheckKey(request, version + id + name + imageUrl);
                    Player player = Find(id);
                    if (player == null) players.Add(player = new Player { socialId = id });
                    player.name = name;
                    player.imageUrl = imageUrl;
                    player.version = version;
                    return "ok";
                }
            case "uploadscore.php":
                {
                    CheckKey(request, version + id + score);
                    Player player = Find(id) ?? throw new Exception("unknown player " + id);
                    player.score = Math.Max(player.score, int.Parse(score));
                    return "ok";
                }
            case "getHighscore.php":
                {
                    CheckKey(request, version + id);
                    List<Player> ranking = Ranking();
                    int index = ranking.FindIndex(p => p.socialId == id);
                    if (index < 0) throw new Exception("unknown player " + id);
                    return Around(ranking, index);
                }
            case "getHighscoreByScore.php":
                {
                    CheckKey(request, version + score);
                    List<Player> ranking = Ranking();
                    int s = int.Parse(score);
                    return Around(ranking, ranking.Count(p => p.score > s));
                }
            default:
                throw new Exception("no such page " + endpoint);
        }
    }

    static Player Find(string id) => players.Find(p => p.socialId == id);

    static List<Player> Ranking() => players.OrderByDescending(p => p.score).ToList();

    // The game signs each request with the SHA-1 of its fields, in upper-case hex.
    static void CheckKey(JSONNode request, string fields)
    {
        string expected = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(fields)));
        if (request["sha1_key"] != expected) throw new Exception("wrong sha1_key");
    }

    // A JSON array of up to Window ranks with position (0-based) about in the middle.
    static string Around(List<Player> ranking, int position)
    {
        int start = Math.Max(0, Math.Min(position - Window / 2, ranking.Count - Window));
        var rows = new List<string>();
        for (int i = start; i < Math.Min(start + Window, ranking.Count); i++)
        {
            Player p = ranking[i];
            rows.Add("{\"social_id\":" + Quote(p.socialId) + ",\"name\":" + Quote(p.name) + ",\"score\":" + p.score
                + ",\"rank\":" + (i + 1) + ",\"image_url\":" + Quote(p.imageUrl) + "}");
        }
        return "[" + string.Join(",", rows) + "]";
    }

    static string Quote(string text) => "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
}
