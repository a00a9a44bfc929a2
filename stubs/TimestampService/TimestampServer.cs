// Stand-in for the game's timestamp server (http://timestamp-service.example/utility/timestamp.php): a small HTTP
// server on 127.0.0.1 only that answers the current Unix time in seconds. The host points WWW at it as an HTTP
// proxy (HttpClient.DefaultProxy), so the scripts keep their own URL.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace TimestampService
{
    public sealed class TimestampServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly CancellationTokenSource stop = new CancellationTokenSource();

        // When set, the server answers 500, as a failing server would.
        public bool Failing;

        // When set, the time served instead of the clock's.
        public long? FixedTime;

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }
        public string ProxyAddress { get { return "http://127.0.0.1:" + Port + "/"; } }

        public TimestampServer()
        {
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (!stop.IsCancellationRequested)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync(stop.Token);
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(client));
            }
        }

        void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine() ?? "";
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string[] parts = requestLine.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "";
                int status = 200;
                string body;
                if (Failing)
                {
                    status = 500;
                    body = "server error";
                }
                else if (parts[0] != "GET" || !new Uri(new Uri("http://localhost"), target).AbsolutePath.EndsWith("/utility/timestamp.php"))
                {
                    status = 404;
                    body = "not found";
                }
                else
                {
                    body = (FixedTime ?? DateTimeOffset.UtcNow.ToUnixTimeSeconds()).ToString();
                }
                byte[] content = Encoding.ASCII.GetBytes(body);
                string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\nContent-Type: text/plain\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(content, 0, content.Length);
            }
        }

        public void Dispose()
        {
            stop.Cancel();
            listener.Stop();
        }
    }
}
