// Stand-in for the game's ad server, which LoadImage asks for the promo image, link and status
// (unity-ads/api/getAdImg, getAdPs and getAdStatus, ?id=<serverId>). A small HTTP server on
// 127.0.0.1, on a free port given in Url, serving <folder>/<id>/image.png, link.txt and status.txt;
// an unknown id or path answers 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public sealed class AdServer : IDisposable
{
    static readonly Dictionary<string, string> files = new Dictionary<string, string>
    {
        ["/unity-ads/api/getAdImg"] = "image.png",
        ["/unity-ads/api/getAdPs"] = "link.txt",
        ["/unity-ads/api/getAdStatus"] = "status.txt",
    };

    readonly HttpListener listener = new HttpListener();
    readonly string folder;

    /// <summary>The base address, such as http://127.0.0.1:40123, to set as LoadImage's serverUrl.</summary>
    public string Url { get; }

    public AdServer(string folder)
    {
        this.folder = folder;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        _ = Serve();
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            string id = context.Request.QueryString["id"] ?? "";
            string path = files.TryGetValue(context.Request.Url.AbsolutePath, out var file) ? Path.Combine(folder, id, file) : null;
            var response = context.Response;
            if (path != null && File.Exists(path))
            {
                var data = File.ReadAllBytes(path);
                response.ContentType = file.EndsWith(".png") ? "image/png" : "text/plain";
                await response.OutputStream.WriteAsync(data);
            }
            else response.StatusCode = 404;
            response.Close();
        }
    }

    public void Dispose() => listener.Close();
}
