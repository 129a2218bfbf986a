// Stands in for the web servers the game reaches at fixed addresses (data-host.example, data.example,
// survey.example, weather.example, aqi.example, uploads.example, www.google.com). The game's requests
// come through HTTP_PROXY, so they arrive here in proxy form (absolute URI, Host header); files are
// served from a folder laid out as <host>/<path>, and a file posted to an upload script is stored so
// that it is then served from <script folder>/upload/<file name>.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Servers
{
    public sealed class WebHostStandIn : IDisposable
    {
        static readonly FileExtensionContentTypeProvider types = new FileExtensionContentTypeProvider();
        readonly WebApplication app;
        readonly Action<string> log;
        bool stopped;

        /// <summary>The committed folder of served files, laid out as host/path.</summary>
        public string ServedFolder { get; }
        /// <summary>The writable folder where posted files go; it is looked up before ServedFolder.</summary>
        public string UploadFolder { get; }
        /// <summary>The port listened on (127.0.0.1); the one picked when 0 was asked for.</summary>
        public int Port { get; }
        /// <summary>The address to put in HTTP_PROXY or a WebProxy.</summary>
        public string ProxyAddress { get { return "http://127.0.0.1:" + Port; } }

        /// <summary>Starts listening on 127.0.0.1:port (0 picks a free port). log gets one line per request.</summary>
        public static WebHostStandIn Start(string servedFolder, string uploadFolder, int port, Action<string> log = null)
        {
            return new WebHostStandIn(servedFolder, uploadFolder, port, log);
        }

        WebHostStandIn(string servedFolder, string uploadFolder, int port, Action<string> log)
        {
            ServedFolder = Path.GetFullPath(servedFolder);
            UploadFolder = Path.GetFullPath(uploadFolder);
            Directory.CreateDirectory(UploadFolder);
            this.log = log;

            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
            app = builder.Build();
            app.Run(Handle);
            app.StartAsync().GetAwaiter().GetResult();
            string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            Port = new Uri(address).Port;
        }

        async Task Handle(HttpContext c)
        {
            string host = c.Request.Host.Host.ToLowerInvariant();
            string path = c.Request.Path.HasValue ? c.Request.Path.Value : "/";
            string note;
            if (HttpMethods.IsPost(c.Request.Method))
                note = await Upload(c, host, path);
            else
                note = await Serve(c, host, path);
            if (log != null)
                log(c.Request.Method + " http://" + host + path + " -> " + c.Response.StatusCode + note);
        }

        /// <summary>Stores the "file" part of a multipart post under the script's folder + "upload/".</summary>
        async Task<string> Upload(HttpContext c, string host, string path)
        {
            IFormFile file = null;
            if (c.Request.HasFormContentType)
                file = (await c.Request.ReadFormAsync()).Files.GetFile("file");
            string name = file == null ? "" : Path.GetFileName(file.FileName);
            if (name.Length == 0)
            {
                c.Response.StatusCode = 400;
                await c.Response.WriteAsync("No file posted.\n");
                return "";
            }
            string folder = path.Substring(0, path.LastIndexOf('/') + 1) + "upload/";
            string target = Local(UploadFolder, host, folder + name);
            if (target == null)
            {
                c.Response.StatusCode = 400;
                return "";
            }
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            using (FileStream output = File.Create(target))
                await file.CopyToAsync(output);
            c.Response.StatusCode = 200;
            c.Response.ContentType = "text/plain";
            await c.Response.WriteAsync("The file " + name + " has been uploaded.\n");
            return " stored http://" + host + folder + name + " (" + file.Length + " bytes)";
        }

        async Task<string> Serve(HttpContext c, string host, string path)
        {
            if (path.EndsWith("/"))
                path += "index.html";
            string file = Local(UploadFolder, host, path);
            if (file == null || !File.Exists(file))
                file = Local(ServedFolder, host, path);
            if (file == null || !File.Exists(file))
            {
                c.Response.StatusCode = 404;
                c.Response.ContentType = "text/plain";
                await c.Response.WriteAsync("Not found\n");
                return "";
            }
            string type;
            if (!types.TryGetContentType(file, out type))
                type = "application/octet-stream";
            c.Response.StatusCode = 200;
            c.Response.ContentType = type;
            await c.Response.SendFileAsync(file);
            return "";
        }

        /// <summary>The file for host + path under root, or null when the path would leave root.</summary>
        static string Local(string root, string host, string path)
        {
            if (host.Length == 0 || host.Contains("..") || host.IndexOfAny(new[] { '/', '\\' }) >= 0)
                return null;
            string full = Path.GetFullPath(Path.Combine(root, host, path.TrimStart('/')));
            return full.StartsWith(Path.Combine(root, host) + Path.DirectorySeparatorChar) ? full : null;
        }

        public void Stop()
        {
            if (stopped)
                return;
            stopped = true;
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
