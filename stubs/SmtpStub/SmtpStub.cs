// Stand-in for the mail server the bug reporter sends to (host mail.scapp.example, port 25):
// an SMTP server on loopback (SmtpServer package) that offers STARTTLS with a self-signed
// certificate, accepts any login and saves each received message as a .eml file.
// Usage: dotnet bin/SmtpStub/SmtpStub.dll <port> <mail folder>
// The certificate (for mail.scapp.example) is made at the first start and kept in <mail folder>/server.pfx;
// its public part is written to <mail folder>/server.crt for the client to trust.
// OPENSSL_CONF=stubs/SmtpStub/openssl.cnf lets the TLS 1.0 of Mono's SmtpClient through.
using System;
using System.Buffers;
using System.IO;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace stubs.SmtpStub
{
    public static class Program
    {
        public const string HOST = "mail.scapp.example";

        public static async Task Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: dotnet SmtpStub.dll <port> <mail folder>");
                Environment.Exit(2);
            }
            int port = int.Parse(args[0]);
            string folder = Directory.CreateDirectory(args[1]).FullName;
            // Made at the first start and kept, so that a client's trust in it lasts.
            string pfx = Path.Combine(folder, "server.pfx");
            if (!File.Exists(pfx)) File.WriteAllBytes(pfx, makeCertificate());
            X509Certificate2 certificate = X509CertificateLoader.LoadPkcs12FromFile(pfx, null);
            File.WriteAllText(Path.Combine(folder, "server.crt"), certificate.ExportCertificatePem());

            ISmtpServerOptions options = new SmtpServerOptionsBuilder()
                .ServerName(HOST)
                .Endpoint(b => b.Endpoint(new IPEndPoint(IPAddress.Loopback, port)).Certificate(certificate)
                    // Mono's SmtpClient asks for TLS 1.0 only.
                    .SupportedSslProtocols(SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12 | SslProtocols.Tls13))
                .Build();
            var services = new SmtpServer.ComponentModel.ServiceProvider();
            services.Add(new FolderStore(folder));
            services.Add(new AnyUser());
            Console.WriteLine("SMTP on 127.0.0.1:" + port + ", mail saved to " + folder);
            await new SmtpServer.SmtpServer(options, services).StartAsync(CancellationToken.None);
        }

        private static byte[] makeCertificate()
        {
            using RSA key = RSA.Create(2048);
            var request = new CertificateRequest("CN=" + HOST, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName(HOST);
            request.CertificateExtensions.Add(names.Build());
            using X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(10));
            return made.Export(X509ContentType.Pkcs12);
        }

        private class FolderStore : MessageStore
        {
            private readonly string mFolder;
            private int mCount;

            public FolderStore(string folder) { mFolder = folder; }

            public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                string name = DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + Interlocked.Increment(ref mCount) + ".eml";
                string temp = Path.Combine(mFolder, name + ".part");
                using (FileStream file = File.Create(temp))
                {
                    foreach (ReadOnlyMemory<byte> part in buffer) await file.WriteAsync(part, cancellationToken);
                }
                File.Move(temp, Path.Combine(mFolder, name));
                Console.WriteLine("Mail from " + transaction.From.User + "@" + transaction.From.Host + " saved as " + name);
                return SmtpResponse.Ok;
            }
        }

        private class AnyUser : UserAuthenticator
        {
            public override Task<bool> AuthenticateAsync(ISessionContext context, string user, string password, CancellationToken cancellationToken)
            {
                Console.WriteLine("Login as " + user);
                return Task.FromResult(true);
            }
        }
    }
}
