// Stand-in for the report share server (fileserver.example / upload-server.example, port 8001):
// hands each report share program that asks (GET_ID) an id, answers ALIVE, and passes every
// report the main program uploads (UPLOAD) on, as DOWNLOAD, to the program whose id it names.
// Usage: mono ReportShareServer.exe [port (8001)] [address (127.0.0.1)]
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.bridara.common;
using com.bridara.sc_file_bridge;

namespace stubs.ReportShareServer
{
    public class ReportShareServer
    {
        private readonly TcpListener mListener;
        private readonly Dictionary<string, NetworkStream> mReceivers = new Dictionary<string, NetworkStream>();
        private int mNextID = 1001;

        public ReportShareServer(IPAddress address, int port)
        {
            mListener = new TcpListener(address, port);
        }

        public int Port { get { return ((IPEndPoint)mListener.LocalEndpoint).Port; } }

        public void start()
        {
            mListener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = mListener.AcceptTcpClient(); } catch (Exception) { return; }
                    new Thread(() => serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        public void stop()
        {
            mListener.Stop();
        }

        private void serve(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            ByteCircularBuffer buffer = new ByteCircularBuffer(8096, true);
            byte[] data = new byte[4096];
            string id = null;
            try
            {
                int n;
                while (0 < (n = stream.Read(data, 0, data.Length)))
                {
                    buffer.pushBytes(data, 0, n);
                    PacketBase packet;
                    while ((packet = PacketBase.parsePacket(buffer, client.Client, stream)) != null)
                    {
                        switch (packet.getType())
                        {
                            case PacketType.GET_ID:
                                lock (mReceivers)
                                {
                                    if (id == null) id = (mNextID++).ToString();
                                    mReceivers[id] = stream;
                                }
                                send(stream, new PacketSetID(id));
                                Console.WriteLine("id " + id + " to " + client.Client.RemoteEndPoint);
                                break;
                            case PacketType.ALIVE:
                                send(stream, PacketAlive.getInstance());
                                break;
                            case PacketType.UPLOAD:
                                PacketUpload upload = (PacketUpload)packet;
                                NetworkStream target;
                                lock (mReceivers) mReceivers.TryGetValue(upload.ServerID, out target);
                                Console.WriteLine("report from " + upload.ClientID + " to " + upload.ServerID + (target == null ? ": no such id" : ""));
                                if (target != null) send(target, new PacketDownload(upload.ClientID, upload.getRawFile()));
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            if (id != null)
            {
                lock (mReceivers) mReceivers.Remove(id);
            }
            client.Close();
        }

        private static void send(NetworkStream stream, PacketBase packet)
        {
            byte[] bytes = packet.getBytes();
            try
            {
                lock (stream) stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public static void Main(string[] args)
        {
            int port = args.Length < 1 ? 8001 : int.Parse(args[0]);
            IPAddress address = args.Length < 2 ? IPAddress.Loopback : IPAddress.Parse(args[1]);
            ReportShareServer server = new ReportShareServer(address, port);
            server.start();
            Console.WriteLine("Report share server on " + address + ":" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
