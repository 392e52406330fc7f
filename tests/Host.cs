/*
 * Test helpers. Sta runs each test body on a new STA thread and rethrows its exception on the
 * runner's thread. Browser<T> builds a browser that is set up on a shown form, Go waits until a
 * navigation finishes, and Press fakes a key press. TestServer is a raw TCP loopback server that
 * answers one request per connection, and its HTTPS certificate is the only one the process-wide
 * validation callback accepts. Test parallelization is turned off for the whole assembly, so test
 * collections run one after another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.RD.WebView2.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELSANIA.RALSAVEL.RD.WebView2.Tests
{
    // Joins the controls as a Windows Forms host does: on an STA thread, with a handle, set up.
    internal static class Host
    {
        public const string Portal = "portal.erpsuite.example";

        /// <summary>
        /// Loaded from portal.pfx beside the test assembly, the same certificate serves
        /// TestServer's TLS and is the only one the client accepts.
        /// </summary>
        public static readonly X509Certificate2 Certificate = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "portal.pfx"), "");

        /// <summary>
        /// Runs before any Host member is first used, for example Sta at the start of a test, so
        /// the callback is in place before any HTTPS request.
        /// </summary>
        static Host()
        {
            // The client trusts the test certificate and no other.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => certificate.GetCertHashString() == Certificate.Thumbprint;
        }

        /// <summary>
        /// Joins the thread so that the test waits for its body. ExceptionDispatchInfo rethrows the
        /// captured exception with its original stack trace, so xUnit reports the real failure.
        /// </summary>
        public static void Sta(Action test)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    test();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Showing the form gives the control a window handle before Setup runs.
        /// </summary>
        public static T Browser<T>() where T : WebView2Extended, new()
        {
            var browser = new T();
            new Form { Controls = { browser } }.Show();
            browser.Setup();
            return browser;
        }

        /// <summary>
        /// Waits synchronously on NavigateAsync; GetResult throws the task's exception itself
        /// rather than an AggregateException.
        /// </summary>
        public static void Go(this WebView2Extended browser, string uri)
        {
            browser.NavigateAsync(new Uri(uri)).GetAwaiter().GetResult();
        }

        // Raises KeyDown on a control as a key press does.
        public static void Press(object control, Keys keys)
        {
            // OnKeyDown is protected, so it is found by reflection on the runtime type. A type
            // without it makes GetMethod return null and the call throw.
            control.GetType().GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(keys) });
        }
    }

    // Answers each request on 127.0.0.1 with the page added for its path, else 404, over HTTP or
    // HTTPS, and records each request's User-Agent.
    internal sealed class TestServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, and Url reads it back from LocalEndpoint.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        private readonly Dictionary<string, string> answers = new Dictionary<string, string>();

        private readonly bool https;

        /// <summary>
        /// Filled from the serving thread under a lock on the list itself.
        /// </summary>
        public readonly List<string> UserAgents = new List<string>();

        public TestServer(bool https = false)
        {
            this.https = https;
            listener.Start();
            // A single background thread handles connections one at a time and does not keep the
            // process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url(string host, string path)
        {
            return $"{(https ? "https" : "http")}://{host}:{((IPEndPoint)listener.LocalEndpoint).Port}{path}";
        }

        /// <summary>
        /// Builds the whole HTTP response once, and a later Add for the same path replaces it.
        /// Content-Length counts UTF-8 bytes, not characters: for example, &lt;p&gt;ą&lt;/p&gt; is
        /// 8 characters but 9 bytes.
        /// </summary>
        public void Add(string path, string body, string head = "200 OK")
        {
            lock (answers)
                answers[path] = $"HTTP/1.1 {head}\r\nContent-Length: {Encoding.UTF8.GetByteCount(body)}\r\nConnection: close\r\n\r\n{body}";
        }

        /// <summary>
        /// The loop ends only when AcceptTcpClient throws, which Dispose causes by stopping the
        /// listener.
        /// </summary>
        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    Stream stream = client.GetStream();
                    if (https)
                    {
                        var ssl = new SslStream(stream);
                        ssl.AuthenticateAsServer(Host.Certificate);
                        stream = ssl;
                    }

                    var reader = new StreamReader(stream);
                    // The path is the second token of the request line: for example, GET /b
                    // HTTP/1.1 gives /b. A query string stays part of it, so /b?x gets the 404.
                    string path = reader.ReadLine().Split(' ')[1];
                    // Reads headers up to the blank line. A connection that closes first yields a
                    // null line, which throws and is caught below.
                    for (string line = reader.ReadLine(); line != ""; line = reader.ReadLine())
                    {
                        // User-Agent: plus its space is 12 characters, so Substring keeps only the
                        // value; the header name is matched case-sensitively.
                        if (line.StartsWith("User-Agent: "))
                            lock (UserAgents)
                                UserAgents.Add(line.Substring(12));
                    }

                    string answer;
                    // Any path that was never added gets a 404 with an empty body.
                    lock (answers)
                        answer = answers.TryGetValue(path, out answer) ? answer : "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
                    byte[] bytes = Encoding.UTF8.GetBytes(answer);
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Flush();
                }
                catch (Exception)
                {
                    // A client that drops the connection ends only its own request.
                }
                finally
                {
                    // Closing after every answer matches the Connection: close header sent with
                    // it.
                    client.Close();
                }
            }
        }

        /// <summary>
        /// Stopping the listener makes the waiting AcceptTcpClient throw, which ends Serve.
        /// </summary>
        public void Dispose()
        {
            listener.Stop();
        }
    }
}
