// Runs the stand-ins for the game's outside servers (the web data host and the SMTP server) as one
// program, printing one line per request and per message, until Ctrl-C or SIGTERM.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string webRoot = null, uploadDir = null, mailDir = null, cert = null, key = null;
            int webPort = 8080, smtpPort = 2525;
            string busyOnce = null, refuse = null;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--web-root": webRoot = value; break;
                    case "--upload-dir": uploadDir = value; break;
                    case "--web-port": webPort = int.Parse(value); break;
                    case "--smtp-port": smtpPort = int.Parse(value); break;
                    case "--mail-dir": mailDir = value; break;
                    case "--cert": cert = value; break;
                    case "--key": key = value; break;
                    case "--busy-once": busyOnce = value; break;
                    case "--refuse": refuse = value; break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        Console.Error.WriteLine("usage: Servers [--web-root DIR] [--upload-dir DIR] [--web-port N] [--smtp-port N] [--mail-dir DIR] [--cert PEM --key PEM] [--busy-once ADDRESS] [--refuse ADDRESS]");
                        return 2;
                }
                i++;
            }
            if (webRoot == null)
                webRoot = Path.Combine(RepoRoot(), "stubs", "Servers", "web");
            if (uploadDir == null)
                uploadDir = Path.Combine(Path.GetTempPath(), "servers-stand-in", "uploads");
            if (mailDir == null)
                mailDir = Path.Combine(Path.GetTempPath(), "servers-stand-in", "mail");

            Action<string> log = line => Console.WriteLine(line);
            using (WebHostStandIn web = WebHostStandIn.Start(webRoot, uploadDir, webPort, log))
            {
                Console.WriteLine("web host on http://127.0.0.1:" + web.Port + " serving " + web.ServedFolder + ", uploads in " + web.UploadFolder);
                SmtpStandIn smtp = null;
                if (cert != null && key != null)
                {
                    smtp = SmtpStandIn.Start(mailDir, cert, key, smtpPort, log);
                    if (busyOnce != null) smtp.BusyOnce(busyOnce);
                    if (refuse != null) smtp.Refuse(refuse);
                    Console.WriteLine("smtp on 127.0.0.1:" + smtp.Port + " (STARTTLS), mail in " + smtp.MailFolder);
                }
                else
                    Console.WriteLine("smtp not started: give --cert PEMFILE --key KEYFILE");

                ManualResetEventSlim done = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); }))
                    done.Wait();
                if (smtp != null)
                    smtp.Dispose();
            }
            return 0;
        }

        /// <summary>The folder holding stubs/, found by walking up from the program's folder.</summary>
        static string RepoRoot()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "stubs")))
                    return d.FullName;
            return Directory.GetCurrentDirectory();
        }
    }
}
