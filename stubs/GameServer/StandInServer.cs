// Stand-in for the game's server (not the real server): the loopback HTTP side. It serves the account-id
// service, the /res/<version>/ downloads and status text, and hands POST /rttds_gameserver/process to
// GameProtocol.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using AutoGenerate.DataParserHelper;

public sealed class StandInServer : IDisposable
{
    HttpListener listener = new HttpListener();
    readonly string resources;
    readonly PlayerStore store;
    readonly GameProtocol protocol;

    public int Port { get; }

    public string BaseUrl => "http://127.0.0.1:" + Port + "/";

    public PlayerStore Store => store;

    public StandInServer(int port, string dataFolder, string resourcesFolder)
    {
        Port = port;
        resources = resourcesFolder;
        // The table files are made from the rows as the build does (nothing when they are up to date).
        if (resources != null && Directory.Exists(Path.Combine(resources, TableDataBuilder.RowsFolder)))
            TableDataBuilder.Update(resources);
        // The game's rules the server draws drops with (EquipmentDropRule2nd, EquipmentInfo) read the client's tables:
        // a server in a process of its own loads them from the same folder.
        if (resources != null && CharacterDefineData.Instance.Manager == null)
        {
            UnityEngine.Engine.ResourcesPath = resources;
            CharacterDefineData.Instance.LoadData().MoveNext();
        }
        store = new PlayerStore(dataFolder);
        protocol = new GameProtocol(store, new GameTables(ReadResource(TableDataBuilder.TableDataName)));
        listener.Prefixes.Add(BaseUrl);
    }

    public void Start()
    {
        // .NET's HttpListener on Linux throws ArgumentNullException when a connection comes in during Start (its
        // endpoint accepts before it is built); it closes itself and its socket holds the port until collected.
        while (true)
        {
            try
            {
                listener.Start();
                break;
            }
            catch (ArgumentNullException)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                listener = new HttpListener();
                listener.Prefixes.Add(BaseUrl);
            }
        }
        // One request at a time, as the client sends them: the store needs no locking.
        Task.Run(Serve);
    }

    public void Dispose()
    {
        if (listener.IsListening)
            listener.Stop();
        listener.Close();
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Answer(context);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("request " + context.Request.Url + " failed: " + e);
                Reply(context.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
            }
        }
    }

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
        byte[] body = ReadBody(request);
        if (path[0] == "rttds_gameserver" && request.HttpMethod == "POST")
        {
            Reply(context.Response, 200, "application/octet-stream", protocol.Process(body));
        }
        else if (path[0] == "account")
        {
            string json = AccountService(path.Length > 1 ? path[1] : string.Empty, Parameters(request, body));
            Reply(context.Response, 200, "application/json", Encoding.UTF8.GetBytes(json));
        }
        else if (path[0] == "res" && path.Length == 2 && path[1] == "status")
        {
            Reply(context.Response, 200, "text/plain", Encoding.UTF8.GetBytes(string.Empty));
        }
        else if (path[0] == "res" && path.Length == 3 && path[2] == "config.txt")
        {
            Reply(context.Response, 200, "text/plain", Encoding.UTF8.GetBytes(ServerConfig()));
        }
        else if (path[0] == "res" && path.Length == 3 && ReadResource(path[2]) is byte[] file)
        {
            Reply(context.Response, 200, "application/octet-stream", file);
        }
        else
        {
            Reply(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
        }
    }

    /// <summary>
    /// The server list the client reads with ServerUrlHelp: this server only, and the two table downloads
    /// with the version of the files' write time, so a rebuilt file is fetched again.
    /// </summary>
    string ServerConfig()
    {
        var downloads = new List<object>();
        foreach (string name in new[] { TableDataBuilder.TableDataName, TableDataBuilder.ActivityQuestDataName })
        {
            string file = ResourcePath(name);
            if (file != null)
                downloads.Add(new { path = name, version = (int)(File.GetLastWriteTimeUtc(file).Ticks / TimeSpan.TicksPerSecond % int.MaxValue) });
        }
        return JsonSerializer.Serialize(new
        {
            port = Port,
            status = 1,
            urlList = new[] { new { url = "127.0.0.1" } },
            downloadList = downloads,
        });
    }

    /// <summary>
    /// The account-id service LePlatform calls, its reply a JSON object whose "error" is an EnumPlatformError:
    /// register gives the pgid of a device token (a new one for a token never seen), query the pgid a token
    /// already has (-1 for none), login the pgid bound to a user name and password (bound in the game by
    /// CgBindUserPassword). Store-platform sign-ins and password mails are not offered here.
    /// </summary>
    string AccountService(string operation, Dictionary<string, string> parameters)
    {
        parameters.TryGetValue("token", out string token);
        switch (operation)
        {
            case "register":
            case "query":
                if (string.IsNullOrEmpty(token))
                    return AccountReply(EnumPlatformError.PLATFORM_INTERNAL_ERROR, -1);
                long pgid = store.PgidOfToken(token, operation == "register");
                if (operation == "register")
                    return AccountReply(EnumPlatformError.NOERROR, pgid);
                return JsonSerializer.Serialize(new { error = (int)EnumPlatformError.NOERROR, pgid, hasUnbindAccount = pgid > 0 && !store.IsBound(pgid), hasBindedAccountToRestore = false });
            case "login":
                parameters.TryGetValue("user", out string user);
                parameters.TryGetValue("password", out string password);
                EnumPlatformError error = store.Login(user, password, out long bound);
                return AccountReply(error, bound);
            case "forget":
                parameters.TryGetValue("email", out string email);
                return AccountReply(store.IsUser(email) ? EnumPlatformError.PLATFORM_INTERNAL_ERROR : EnumPlatformError.ACCOUNT_NOT_EXISTS, -1);
            default:
                return AccountReply(EnumPlatformError.BINDED_ACCOUNT_PLATFORM_NOT_DEFINE, -1);
        }
    }

    static string AccountReply(EnumPlatformError error, long pgid)
    {
        return JsonSerializer.Serialize(new { error = (int)error, pgid });
    }

    /// <summary>
    /// Query string and form (or JSON object) fields of a request, names in lower case.
    /// </summary>
    static Dictionary<string, string> Parameters(HttpListenerRequest request, byte[] body)
    {
        var result = new Dictionary<string, string>();
        foreach (string key in request.QueryString.AllKeys)
            if (key != null)
                result[key.ToLowerInvariant()] = request.QueryString[key];
        string text = Encoding.UTF8.GetString(body).Trim();
        if (text.StartsWith("{"))
        {
            foreach (JsonProperty p in JsonDocument.Parse(text).RootElement.EnumerateObject())
                result[p.Name.ToLowerInvariant()] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
        }
        else if (text.Length > 0)
        {
            foreach (string pair in text.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    result[WebUtility.UrlDecode(pair.Substring(0, eq)).ToLowerInvariant()] = WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
        }
        return result;
    }

    /// <summary>
    /// The downloads offered: the two table files the build makes from the rows under Resources.
    /// </summary>
    string ResourcePath(string name)
    {
        if (resources == null)
            return null;
        string file = name == TableDataBuilder.TableDataName ? TableDataBuilder.TableDataFile
            : name == TableDataBuilder.ActivityQuestDataName ? TableDataBuilder.ActivityQuestDataFile : null;
        return file != null && File.Exists(Path.Combine(resources, file)) ? Path.Combine(resources, file) : null;
    }

    byte[] ReadResource(string name)
    {
        string file = ResourcePath(name);
        return file == null ? null : File.ReadAllBytes(file);
    }

    static byte[] ReadBody(HttpListenerRequest request)
    {
        using (var memory = new MemoryStream())
        {
            request.InputStream.CopyTo(memory);
            return memory.ToArray();
        }
    }

    static void Reply(HttpListenerResponse response, int status, string contentType, byte[] bytes)
    {
        response.StatusCode = status;
        response.ContentType = contentType;
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }
}
