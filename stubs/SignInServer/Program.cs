/*
 * Stand-in for the program's sign-in and licence server and for the telemetry service that
 * receives its exception reports, neither of which can be reached here. It listens on the address
 * given as its first argument (http://127.0.0.1:5080/ by default), answers the program's hello,
 * refuses every sign-in, and appends each telemetry batch it receives to the file given as its
 * second argument (telemetry.log beside it by default).
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

namespace SignInServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/");
            listener.Start();
            var log = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "telemetry.log");
            while (true)
            {
                var context = listener.GetContext();
                var path = context.Request.Url.AbsolutePath.TrimEnd('/');
                string body;
                if (path == "/hello")
                {
                    body = "{}";
                }
                else if (path == "/v2/track")
                {
                    var input = context.Request.Headers["Content-Encoding"] == "gzip"
                        ? new GZipStream(context.Request.InputStream, CompressionMode.Decompress) : context.Request.InputStream;
                    using (var reader = new StreamReader(input))
                    {
                        File.AppendAllText(log, reader.ReadToEnd() + Environment.NewLine);
                    }
                    body = "{\"itemsReceived\":1,\"itemsAccepted\":1,\"errors\":[]}";
                }
                else
                {
                    context.Response.StatusCode = 401;
                    body = "{\"error\":\"auth_failed\",\"ErrorType\":\"InvalidLogin\"}";
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
