using System.Net.Sockets;

namespace com.bridara.sc_file_bridge
{
    public static class SocketExtensions
    {
        /// <summary>False once the peer has closed the connection or it has failed.</summary>
        public static bool IsConnected(this Socket socket)
        {
            try
            {
                return !(socket.Poll(1, SelectMode.SelectRead) && socket.Available == 0);
            }
            catch (SocketException) { return false; }
            catch (System.ObjectDisposedException) { return false; }
        }
    }
}
