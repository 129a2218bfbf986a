// Stands in for the SMTP server the game mails its survey and score to (System.Net.Mail.SmtpClient
// with EnableSsl and a login). Listens on 127.0.0.1, offers STARTTLS with a certificate for localhost,
// accepts AUTH LOGIN/PLAIN with any user name and password, and stores each message as
// <mail folder>/<n>.eml. Recipients can be set to be busy once (450) or refused (553).
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Mail;
using SmtpServer.Net;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace Servers
{
    public sealed class SmtpStandIn : IDisposable
    {
        readonly global::SmtpServer.SmtpServer server;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task running;
        readonly Action<string> log;
        readonly object gate = new object();
        readonly HashSet<string> busyOnce = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> refused = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        int lastNumber;
        bool stopped;

        /// <summary>Where the received messages are stored, as 1.eml, 2.eml, …</summary>
        public string MailFolder { get; }
        /// <summary>The port listened on (127.0.0.1); the one picked when 0 was asked for.</summary>
        public int Port { get; }

        /// <summary>
        /// Starts listening on 127.0.0.1:port (0 picks a free port) with the PEM certificate and key for
        /// STARTTLS. log gets one line per login and per message.
        /// </summary>
        public static SmtpStandIn Start(string mailFolder, string certFile, string keyFile, int port, Action<string> log = null)
        {
            return new SmtpStandIn(mailFolder, certFile, keyFile, port, log);
        }

        SmtpStandIn(string mailFolder, string certFile, string keyFile, int port, Action<string> log)
        {
            MailFolder = Path.GetFullPath(mailFolder);
            Directory.CreateDirectory(MailFolder);
            this.log = log;
            X509Certificate2 certificate = X509Certificate2.CreateFromPemFile(certFile, keyFile);

            ISmtpServerOptions options = new SmtpServerOptionsBuilder()
                .ServerName("localhost")
                .Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, port)).Certificate(certificate).AllowUnsecureAuthentication(false))
                .Build();

            TaskCompletionSource<int> started = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
            EndpointListenerFactory listeners = new EndpointListenerFactory();
            listeners.EndpointStarted += (s, e) => started.TrySetResult(((IPEndPoint)e.LocalEndPoint).Port);

            global::SmtpServer.ComponentModel.ServiceProvider services = new global::SmtpServer.ComponentModel.ServiceProvider();
            services.Add(listeners);
            services.Add(new DelegatingUserAuthenticator((user, password) =>
            {
                Log("SMTP AUTH user=" + user + " password=" + password);
                return true;
            }));
            services.Add(new Filter(this));
            services.Add(new Store(this));

            server = new global::SmtpServer.SmtpServer(options, services);
            running = server.StartAsync(cancel.Token);
            Task done = Task.WhenAny(started.Task, running, Task.Delay(10000)).GetAwaiter().GetResult();
            if (done != started.Task)
            {
                running.GetAwaiter().GetResult();
                throw new InvalidOperationException("The SMTP stand-in did not start on port " + port);
            }
            Port = started.Task.Result;
        }

        /// <summary>The first RCPT TO for address is answered 450 mailbox busy; later ones are accepted.</summary>
        public void BusyOnce(string address)
        {
            lock (gate) busyOnce.Add(address);
        }

        /// <summary>Every RCPT TO for address is answered 553 mailbox name not allowed.</summary>
        public void Refuse(string address)
        {
            lock (gate) refused.Add(address);
        }

        /// <summary>Forgets the busy and refused addresses.</summary>
        public void ClearRefusals()
        {
            lock (gate)
            {
                busyOnce.Clear();
                refused.Clear();
            }
        }

        void Log(string line)
        {
            if (log != null)
                log(line);
        }

        static string Address(IMailbox box)
        {
            return box == null ? "" : box.User + "@" + box.Host;
        }

        sealed class Filter : MailboxFilter
        {
            readonly SmtpStandIn owner;
            public Filter(SmtpStandIn owner) { this.owner = owner; }

            public override Task<bool> CanDeliverToAsync(ISessionContext context, IMailbox to, IMailbox from, CancellationToken cancellationToken)
            {
                string address = Address(to);
                SmtpResponse refusal = null;
                lock (owner.gate)
                {
                    if (owner.refused.Contains(address))
                        refusal = new SmtpResponse(SmtpReplyCode.MailboxNameNotAllowed, "mailbox name not allowed");
                    else if (owner.busyOnce.Remove(address))
                        refusal = new SmtpResponse((SmtpReplyCode)450, "mailbox busy, try again");
                }
                if (refusal == null)
                    return Task.FromResult(true);
                owner.Log("SMTP RCPT TO:<" + address + "> -> " + (int)refusal.ReplyCode + " " + refusal.Message);
                throw new SmtpResponseException(refusal);
            }
        }

        sealed class Store : MessageStore
        {
            readonly SmtpStandIn owner;
            public Store(SmtpStandIn owner) { this.owner = owner; }

            public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                string file;
                lock (owner.gate)
                {
                    do
                    {
                        owner.lastNumber++;
                        file = Path.Combine(owner.MailFolder, owner.lastNumber + ".eml");
                    }
                    while (File.Exists(file));
                    File.WriteAllBytes(file, new byte[0]);
                }
                await File.WriteAllBytesAsync(file, buffer.ToArray(), cancellationToken);
                owner.Log("SMTP message from " + Address(transaction.From) + " to " + string.Join(", ", transaction.To.Select(Address)) + " -> " + file);
                return SmtpResponse.Ok;
            }
        }

        public void Stop()
        {
            if (stopped)
                return;
            stopped = true;
            cancel.Cancel();
            server.Shutdown();
            try { running.Wait(5000); } catch (AggregateException) { }
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
