// Stands in for the program's trademark HTTP server (the real one can't be had): the host, the
// routes and the reading of requests. Every answer is computed by Store from data.json and from
// what earlier requests left in memory.
using System.Buffers.Binary;
using System.IO.Compression;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace TrademarkServer
{
    /// <summary>Builds the stand-in server; tests start it in-process on a free loopback port.</summary>
    public static class ServerHost
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) };

        static readonly Dictionary<string, Func<Req, object>> Handlers = new Dictionary<string, Func<Req, object>>(StringComparer.OrdinalIgnoreCase)
        {
            ["GetQrLoginInf"] = Store.QrLogin,
            ["GetQrLoginInfb"] = Store.QrLogin,
            ["login"] = r => Store.Login(r, "电脑端登录"),
            ["loginb"] = r => Store.Login(r, "验证码登录"),
            ["getValidCode"] = Store.ValidCode,
            ["userInfo"] = Store.UserInfo,
            ["userLogList"] = Store.UserLogList,
            ["getTaskID"] = Store.GetTaskID,
            ["searchTradeMarkInfo"] = Store.SearchText,
            ["searchByImg"] = Store.SearchImage,
            ["getSearchResultByTaskID"] = Store.TaskRows,
            ["getTMByFilter"] = Store.FilterRows,
            ["getTaskList"] = Store.TaskList,
            ["getTmInfbyMarkNo"] = Store.MarkInfo,
            ["GetAttachTmInfo"] = Store.AttachInfo,
            ["getMarkGoods"] = Store.MarkGoods,
            ["getMarkProcess"] = Store.MarkProcess,
            ["getTMInfo"] = Store.MarkImgInfo,
            ["productGroupList"] = Store.GroupList,
            ["productServiceList"] = Store.GoodsList,
            ["imageBasicList"] = Store.ImageBasicList,
            ["algorism"] = Store.Algorithms,
            ["getAlgorDetail"] = Store.AlgorDetail,
            ["uploadFile"] = Store.UploadFile,
            ["uploadCardImg"] = Store.UploadFile,
            ["GraphTranslation"] = Store.GraphTranslation,
            ["confirmcard"] = Store.ConfirmCard,
            ["GetMonitorData"] = Store.GetMonitorData,
            ["MonitorDataEdit"] = Store.MonitorDataEdit,
        };

        /// <summary>Builds (does not start) the server on a loopback url such as http://127.0.0.1:0.</summary>
        public static WebApplication Build(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || !uri.IsLoopback)
                throw new ArgumentException("The stand-in server binds loopback addresses only: " + url);
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            app.MapMethods("/handler/{name}.ashx", new[] { "GET", "POST" }, async (HttpContext c, string name) =>
            {
                var req = await Req.Read(c);
                if (!Handlers.TryGetValue(name, out var handler))
                {
                    c.Response.StatusCode = 404;
                    await Write(c, new { status = 0, err = "未知接口：" + name });
                    return;
                }
                await Write(c, Store.Run(handler, req));
            });
            app.MapGet("/gf/trademark/tm/getTmGGForMobile", async (HttpContext c) => await Write(c, Store.Run(Store.Announcements, await Req.Read(c))));
            app.MapGet("/ClentFile.xml", () => Results.File(Path.Combine(AppContext.BaseDirectory, "ClentFile.xml"), "text/xml; charset=utf-8"));
            app.MapGet("/img/{**path}", (string path) => Store.Run(r => Store.Image(path), null) is byte[] png ? Results.Bytes(png, "image/png") : Results.NotFound());
            app.MapGet("/upload/{id}", (string id) =>
            {
                var upload = Store.Run(r => Store.FindUpload(id), null);
                return upload == null ? Results.NotFound() : Results.Bytes(upload.Bytes, upload.ContentType);
            });
            return app;
        }

        /// <summary>The address the started server listens on, e.g. http://127.0.0.1:41234.</summary>
        public static string Address(WebApplication app)
        {
            return app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        }

        static Task Write(HttpContext c, object reply)
        {
            return c.Response.WriteAsJsonAsync(reply, JsonOptions);
        }
    }

    internal static class Program
    {
        static void Main(string[] args)
        {
            var url = ServerHost.DefaultUrl;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--urls" && i + 1 < args.Length) url = args[++i];
                else if (args[i].StartsWith("--urls=")) url = args[i].Substring("--urls=".Length);
            }
            var app = ServerHost.Build(url);
            app.Start();
            Console.WriteLine("TrademarkServer (stand-in) listening on " + ServerHost.Address(app));
            app.WaitForShutdown();
        }
    }

    /// <summary>One request's parameters, from the query string and the form alike (first value wins).</summary>
    public sealed class Req
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>scheme://host:port of the request, for the absolute image urls of the replies.</summary>
        public string Base { get; private set; }

        public IFormFile File { get; private set; }

        public string this[string key] => values.TryGetValue(key, out var v) ? v : "";

        public int Int(string key, int fallback) => int.TryParse(this[key], out var n) ? n : fallback;

        public bool Bool(string key) => this[key].Equals("true", StringComparison.OrdinalIgnoreCase) || this[key] == "1";

        internal static async Task<Req> Read(HttpContext c)
        {
            var req = new Req { Base = c.Request.Scheme + "://" + c.Request.Host };
            foreach (var q in c.Request.Query) req.values.TryAdd(q.Key, q.Value.FirstOrDefault() ?? "");
            if (c.Request.HasFormContentType)
            {
                var form = await c.Request.ReadFormAsync();
                foreach (var f in form) req.values.TryAdd(f.Key, f.Value.FirstOrDefault() ?? "");
                req.File = form.Files.GetFile("file");
            }
            return req;
        }
    }

    /// <summary>Plain gray placeholder pictures: the shared blank, and each mark's own (Store.Image).</summary>
    internal static class Png
    {
        public static readonly byte[] Blank = Make(160, 120, 0xEE);

        public static byte[] Make(int width, int height, byte gray)
        {
            // Each row is a filter byte (0) followed by one gray byte per pixel.
            var raw = new byte[(width + 1) * height];
            for (int y = 0; y < height; y++)
                for (int x = 1; x <= width; x++) raw[y * (width + 1) + x] = gray;
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(raw);
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8; // bit depth; colour type 0 (gray), default compression, filter, no interlace
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BinaryPrimitives.WriteInt32BigEndian(head, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (var b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
            }
            var tail = new byte[4];
            BinaryPrimitives.WriteUInt32BigEndian(tail, ~crc);
            s.Write(tail);
        }
    }
}
