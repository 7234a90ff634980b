// Stand-in for the game's online server, written for this project: not the real server. It serves
// the account pages (sqlconnect/register.php, login.php, savedata.php) and the ad report pages
// (updateAdViews.php, updateAdClicks.php) on this machine's port 80, with the form fields and
// answers the game's clients use, and keeps the accounts and ad counts in memory or in a file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

/// <summary>
/// The game's server: accounts by username and the view and click counts per ad name.
/// </summary>
public class GameServer
{
    /// <summary>
    /// An account's stored fields, named as the clients post them, in the order login.php answers
    /// them: the colour, then the eleven stats, then the shop and the decks.
    /// </summary>
    static readonly string[] Fields = { "color", "wins", "losses", "ties", "forfeits", "currency", "totalcurrencyearned",
        "lasttimeupdated", "gamesplayed", "roundsplayed", "accumulatedscore", "cardspurchased", "playerstore", "playerdecks",
        "totalcardsowned" };

    public Dictionary<string, Dictionary<string, string>> Accounts { get; set; } = new Dictionary<string, Dictionary<string, string>>();
    public Dictionary<string, int> AdViews { get; set; } = new Dictionary<string, int>();
    public Dictionary<string, int> AdClicks { get; set; } = new Dictionary<string, int>();

    private string file;
    private WebApplication app;

    /// <summary>
    /// Starts serving at the address; with a file, the accounts and counts are read from it and
    /// written back after each change.
    /// </summary>
    public static GameServer Start(string file = null, string url = "http://localhost:80")
    {
        GameServer server = file != null && File.Exists(file) ? JsonSerializer.Deserialize<GameServer>(File.ReadAllText(file)) : new GameServer();
        server.file = file;
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls(url);
        builder.WebHost.UseSockets(options => options.CreateBoundListenSocket = Listen);
        server.app = builder.Build();
        server.app.Run(async context =>
        {
            string answer = context.Request.HasFormContentType ? server.Answer(context.Request.Path, await context.Request.ReadFormAsync()) : null;
            if (answer == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            await context.Response.WriteAsync(answer);
        });
        server.app.StartAsync().Wait();
        System.Console.WriteLine("Game server stand-in serving at " + url);
        return server;
    }

    /// <summary>
    /// A listening socket with SO_REUSEADDR alone, so that the port can be bound again while the
    /// last run's connections wait out their close.
    /// </summary>
    static Socket Listen(EndPoint endpoint)
    {
        Socket socket = new Socket(endpoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        socket.SetRawSocketOption(1, 2, System.BitConverter.GetBytes(1)); // SOL_SOCKET, SO_REUSEADDR on Linux
        socket.Bind(endpoint);
        return socket;
    }

    /// <summary>
    /// A page's answer to a posted form: "0" or the page's data on success, an error number
    /// otherwise, null for no such page.
    /// </summary>
    string Answer(string page, IFormCollection form)
    {
        string name = form["username"];
        lock (this)
        {
            Accounts.TryGetValue(name ?? "", out Dictionary<string, string> account);
            switch (page)
            {
                case "/sqlconnect/register.php":
                    if (account != null)
                        return Log(page, name, "3"); // name taken
                    account = Fields.ToDictionary(field => field, field => "0");
                    account["password"] = Hash(form["password"]);
                    Accounts[name] = account;
                    Store(account, form);
                    break;
                case "/sqlconnect/login.php":
                    if (account == null)
                        return Log(page, name, "5"); // no such user
                    if (account["password"] != Hash(form["password"]))
                        return Log(page, name, "6"); // wrong password
                    Log(page, name, "account data");
                    return account["color"] + "~" + string.Join(",", Fields.Skip(1).Take(13).Select(field => account[field]));
                case "/sqlconnect/savedata.php":
                    if (account == null)
                        return Log(page, name, "5");
                    Store(account, form);
                    break;
                case "/updateAdViews.php":
                case "/updateAdClicks.php":
                    Dictionary<string, int> counts = page == "/updateAdViews.php" ? AdViews : AdClicks;
                    name = form["adname"];
                    counts[name] = counts.GetValueOrDefault(name) + 1;
                    Log(page, name, counts[name].ToString());
                    break;
                default:
                    return null;
            }
            if (file != null)
                File.WriteAllText(file, JsonSerializer.Serialize(this));
            return page.StartsWith("/sqlconnect/") ? Log(page, name, "0") : "0";
        }
    }

    /// <summary>
    /// Keeps every account field the form posts.
    /// </summary>
    static void Store(Dictionary<string, string> account, IFormCollection form)
    {
        foreach (string field in Fields.Where(form.ContainsKey))
            account[field] = form[field];
    }

    static string Hash(string password)
    {
        return System.Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? "")));
    }

    static string Log(string page, string name, string answer)
    {
        System.Console.WriteLine(page + " " + name + ": " + answer);
        return answer;
    }

    static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : null).app.WaitForShutdown();
    }
}
