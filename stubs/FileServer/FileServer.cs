// Stand-in for the programs' web servers (update info and file, content and manual lists and
// packages): serves the files of one folder over HTTP on a loopback port, also under the host
// names given, which the hosts file points at this machine.
// Usage: mono FileServer.exe <port> <folder> [host name ...]
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace stubs.FileServer
{
    public class FileServer
    {
        private readonly HttpListener mListener = new HttpListener();
        private readonly string mFolder;

        public FileServer(int port, string folder, params string[] hosts)
        {
            mFolder = Path.GetFullPath(folder);
            mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            foreach (string host in hosts) mListener.Prefixes.Add("http://" + host + ":" + port + "/");
        }

        public void start()
        {
            mListener.Start();
            new Thread(() =>
            {
                while (mListener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = mListener.GetContext(); } catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => serve(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void stop()
        {
            mListener.Close();
        }

        private void serve(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string path = Path.GetFullPath(Path.Combine(mFolder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
            try
            {
                if (!path.StartsWith(mFolder + Path.DirectorySeparatorChar) || !File.Exists(path))
                {
                    response.StatusCode = 404;
                    return;
                }
                using (FileStream file = File.OpenRead(path))
                {
                    response.ContentType = "application/octet-stream";
                    response.ContentLength64 = file.Length;
                    file.CopyTo(response.OutputStream);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("  " + e.Message);
            }
            finally
            {
                try { response.Close(); } catch (Exception) { }
            }
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: mono FileServer.exe <port> <folder> [host name ...]");
                Environment.Exit(2);
            }
            string[] hosts = new string[args.Length - 2];
            Array.Copy(args, 2, hosts, 0, hosts.Length);
            FileServer server = new FileServer(int.Parse(args[0]), args[1], hosts);
            server.start();
            Console.WriteLine("Serving " + server.mFolder + " on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
