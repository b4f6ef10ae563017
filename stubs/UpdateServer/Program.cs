// Stand-in for the vendor's update and licence server. Listens on 127.0.0.1 only; the add-in
// reaches it through http_proxy=http://127.0.0.1:<port>, so a request line names the vendor's
// full url. /version.aspx answers with the version and download url given at start;
// /license.aspx always refuses the licence.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;

namespace UpdateServer
{
    /// <summary>
    /// Serves one connection at a time: it reads the request line, skips header lines up to the
    /// blank one, and reduces an absolute url to its lower-cased path with no query. It then writes
    /// a reply framed by Content-Length and closes the connection.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: UpdateServer <port> <latest version> <download url>");
                return 2;
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    string path = request.Length > 1 ? request[1] : "";
                    if (path.Contains("://"))
                        path = new Uri(path).AbsolutePath;
                    path = path.Split('?')[0].ToLowerInvariant();

                    string body = null;
                    if (path == "/version.aspx")
                        body = "<beltalix><version>" + SecurityElement.Escape(args[1]) + "</version><url>" + SecurityElement.Escape(args[2]) + "</url></beltalix>";
                    else if (path == "/license.aspx")
                        body = "<beltalix><valid>false</valid></beltalix>";
                    Console.WriteLine(string.Join(" ", request) + " -> " + (body == null ? "404" : "200"));

                    byte[] content = Encoding.UTF8.GetBytes(body ?? "not found");
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + (body == null ? "404 Not Found" : "200 OK") +
                        "\r\nContent-Type: text/xml\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(content, 0, content.Length);
                }
            }
        }
    }
}
