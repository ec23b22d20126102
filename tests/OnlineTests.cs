// The online highscore through the score server stand-in, PostRequests' signed requests,
// JSONprocessor's rows.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class OnlineTests : GameTest
{
    /// <summary>
    /// This is the score server process, which Dispose kills together with its children and waits
    /// on before base cleanup.
    /// </summary>
    Process server;

    public override void Dispose()
    {
        if (server != null) { server.Kill(true); server.WaitForExit(); server.Dispose(); }
        base.Dispose();
    }

    static int FreePort()
    {
        // Port 0 lets the OS pick a free loopback port, and stopping the probe releases it for the
        // server or listener to bind.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Starts the score server stand-in on a free port and points the game at it.</summary>
    void StartServer()
    {
        // The server DLL's path comes from the test assembly's ScoreServer metadata, and First
        // throws if that entry is absent.
        string dll = typeof(OnlineTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "ScoreServer").Value;
        int port = FreePort();
        server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" {port}") { RedirectStandardOutput = true, UseShellExecute = false });
        // Reading the first redirected output line blocks until the server reports it is
        // listening, so no request goes out before it has bound.
        Assert.StartsWith("listening", server.StandardOutput.ReadLine());
        Environment.SetEnvironmentVariable("GAME_SCORE_SERVER", $"http://127.0.0.1:{port}/");
    }

    /// <summary>Players 1..n with scores 100, 200, ..., registered and uploaded through the game's PostRequests.</summary>
    static void SeedPlayers(int n)
    {
        // Registrations are stepped before the uploads, and the frame that checks each loading WWW
        // waits up to 10 s for its answer, so each batch is in before the next begins.
        for (int i = 1; i <= n; i++) PostRequests.Instance.registerUser("" + i, "player" + i);
        Engine.Step();
        for (int i = 1; i <= n; i++) PostRequests.Instance.uploadScore("" + i, 100 * i);
        Engine.Step();
    }

    /// <summary>
    /// Only active rows count, since JSONprocessor hides the rows past a short answer.
    /// </summary>
    static RankElement[] Rows => One<JSONprocessor>().rankElements.Where(r => r.gameObject.activeInHierarchy).ToArray();

    [Fact]   // a signed-in user with a new best registers and uploads; the ranks around it show, its own marked
    public void ASignedInNewBestIsUploadedAndRankedAmongOthers()
    {
        // ID 42 with name o'neil is parsed as "ID:OculusID". The apostrophe must survive the
        // request and reappear in the marked row.
        Environment.SetEnvironmentVariable("GAME_OCULUS_USER", "42:o'neil");
        StartServer();
        Start();
        SeedPlayers(12);
        Assert.Contains("Trying to register:42 o'neil", Log);   // at the start
        ToEndScreen();
        Assert.Contains("TapToContinue: TAP TO CONTINUE TO THE GLOBAL HIGHSCORE_", Show());
        Tap();
        Wait(12);
        Assert.Contains("OnlineTitle: GLOBAL HIGHSCORE_", Show());
        // 250 is 11th of 13; the window of ten ends with the last rank.
        Assert.Equal(Enumerable.Range(4, 10).Select(r => "" + r), Rows.Select(r => r.rankTxt.text));
        RankElement own = Assert.Single(Rows, r => r.rank_bg.activeSelf);
        // The seeded scores are 100 to 1200. Only 100 and 200 are below 250, so ten players rank
        // above it and it is 11th.
        Assert.Equal(("11", "o'neil", "250"), (own.rankTxt.text, own.Personname.text, own.score.text));
        // Splitting on the marker gives one more piece than there are occurrences, so a single
        // restart raises the count by exactly one.
        int loads = Log.Split("start waypoints").Length;
        Tap();
        Wait(3);
        Assert.NotNull(Line("InstructionsText: "));
        Assert.Equal(loads + 1, Log.Split("start waypoints").Length);   // the game restarted, once
    }

    [Fact]   // without a user the ranks around the score show, none marked
    public void WithoutAUserTheRanksAroundTheScoreShow()
    {
        StartServer();
        Start();
        SeedPlayers(12);
        ToEndScreen();
        Tap();
        Wait(5);
        Assert.Contains("REQUESTING THOSE FREAGGIN SCORES", Log);
        // With no user, nothing is uploaded, so only the twelve seeded players rank. A window of
        // ten that ends with the last rank covers ranks 3 to 12.
        Assert.Equal(Enumerable.Range(3, 10).Select(r => "" + r), Rows.Select(r => r.rankTxt.text));
        Assert.DoesNotContain(Rows, r => r.rank_bg.activeSelf);
    }

    [Fact]   // offline the end screen says so, and its tap restarts the game
    public void OfflineTheTapRestartsTheGame()
    {
        // Marking the network unreachable switches the end screen to its offline texts.
        Environment.SetEnvironmentVariable("GAME_REACHABILITY", "NotReachable");
        ToEndScreen();
        Assert.Contains("InternetStatus: CONNECT TO THE INTERNET TO VIEW THE GLOBAL HIGHSCORE_", Show());
        Assert.StartsWith("TapToContinue: CONNECT TO THE INTERNET TO ADD YOUR SCORE", Line("TapToContinue: "));
        Tap();
        // Almost no time has passed since the level loaded, which shows this tap itself reloaded
        // the scene at once.
        Assert.True(Time.timeSinceLevelLoad < 0.1f);
        Wait(2);
        Assert.Contains("InstructionsText: SHOOT THE MONSTERS_ TAP TO START_", Show());
    }

    /// <summary>
    /// This gives the SHA-1 of the UTF-8 bytes as uppercase hex, against which the game's sha1_key
    /// is compared.
    /// </summary>
    static string Sha1(string fields) => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(fields)));

    [Theory]   // PostRequests (one placed in the scene is the instance): each request's text, signed with the SHA-1 of its fields, in base64
    [InlineData(Config.PLATFORM.OCULUS_GO, "oculus")]
    [InlineData(Config.PLATFORM.CARDBOARD, "facebook")]
    public void RequestsCarryTheirFieldsAndTheirSha1(Config.PLATFORM platform, string v)
    {
        Config.Platform = platform;
        var posted = new Dictionary<string, string>();
        int port = FreePort();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // The listener loop runs on the thread pool. For each request it reads the urlencoded
        // postfield, base64-decodes it, and keys it by the last path segment, so every endpoint
        // keeps its latest text. The lock guards the dictionary while requests arrive.
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext c = await listener.GetContextAsync();
                string field = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd())["postfield"];
                lock (posted) posted[Path.GetFileName(c.Request.Url.AbsolutePath)] = Encoding.UTF8.GetString(Convert.FromBase64String(field));
                c.Response.Close();
            }
        });
        Start();
        PostRequests requests = new GameObject("PostRequests").AddComponent<PostRequests>();
        Assert.Same(requests, PostRequests.Instance);
        requests.postBase = $"http://127.0.0.1:{port}/";
        requests.registerUser("42", "alice", "http://127.0.0.1/a.png");
        requests.uploadScore("42", 250);
        requests.getHighscore("42");
        requests.getHighscoreByScore(250);
        // Half a second lets all four requests reach the listener.
        Wait(0.5f);
        // Each key is the SHA-1 of the version followed by the field values. For example, the
        // upload on OCULUS_GO is signed with Sha1("oculus42250"). The score is a bare number in
        // uploadscore but quoted in getHighscoreByScore.
        Assert.Equal(new Dictionary<string, string>
        {
            ["userlogin.php"] = $"{{'version': '{v}', 'social_id': '42', 'name': 'alice', 'image_url': 'http://127.0.0.1/a.png','sha1_key':'{Sha1(v + "42alicehttp://127.0.0.1/a.png")}'}}",
            ["uploadscore.php"] = $"{{'version': '{v}', 'social_id': '42', 'score': 250,'sha1_key':'{Sha1(v + "42250")}'}}",
            ["getHighscore.php"] = $"{{'version': '{v}', 'social_id': '42','sha1_key':'{Sha1(v + "42")}'}}",
            ["getHighscoreByScore.php"] = $"{{'version': '{v}', 'score': '250','sha1_key':'{Sha1(v + "250")}'}}",
        }, posted);
    }

    [Theory]   // JSONprocessor: rows past a short answer hide; a long answer fills the ten rows; the user's row is marked
    [InlineData(3)]
    [InlineData(12)]
    public void RanksFillTheRowsTheyHave(int answered)
    {
        // User ID 2 makes player2's row the marked one.
        Environment.SetEnvironmentVariable("GAME_OCULUS_USER", "2:me");
        Start();
        Wait(2);
        Key(KeyCode.Alpha3);
        // The online highscore panel under the end screen is switched on by hand, so no server is
        // needed.
        GameObject online = Level.blackBox.endVM.transform.Find("OnlineHighscore").gameObject;
        online.SetActive(true);
        // Entry i has rank i and score 1000 - i, so with 12 entries only ranks 1 to 10 reach the
        // ten rows.
        string ranks = "[" + string.Join(",", Enumerable.Range(1, answered).Select(i =>
            $"{{\"social_id\":\"{i}\",\"name\":\"player{i}\",\"score\":{1000 - i},\"rank\":{i},\"image_url\":\"\"}}")) + "]";
        online.GetComponent<JSONprocessor>().processJSONarray(JSON.Parse(ranks));
        Assert.Equal(Enumerable.Range(1, Math.Min(answered, 10)).Select(i => ($"{i}", $"player{i}", $"{1000 - i}")),
            Rows.Select(r => (r.rankTxt.text, r.Personname.text, r.score.text)));
        Assert.Equal("player2", Assert.Single(Rows, r => r.rank_bg.activeSelf).Personname.text);
        // Neither a short nor a long answer may log an exception while its rows fill.
        Assert.DoesNotContain("Exception", Log);
    }
}
