using System.Net;
using System.Net.Sockets;

/// <summary>A free port on this machine's loopback, for a server stand-in started by a test.</summary>
static class Loopback
{
    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
