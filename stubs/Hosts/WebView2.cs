// Stand-in for the WebView2 control, whose runtime is Windows-only: the page is shown in Debian's Chromium,
// in a window of its own, driven over Chromium's DevTools protocol. Only what the add-in calls.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties { public string UserDataFolder { get; set; } }

    public class WebView2 : Control
    {
        /// <summary>
        /// CreationProperties is never read: each browser gets a new temporary profile in place of
        /// UserDataFolder.
        /// </summary>
        public CoreWebView2CreationProperties CreationProperties { get; set; }
        /// <summary>
        /// Only stored; unlike WebView2, the page is not zoomed.
        /// </summary>
        public double ZoomFactor { get; set; }
        public CoreWebView2 CoreWebView2 { get; private set; }
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        /// <summary>
        /// Setting Source does nothing here, unlike WebView2, where it starts a navigation.
        /// </summary>
        public Uri Source { get; set; }

        public async Task EnsureCoreWebView2Async(CoreWebView2Environment environment)
        {
            // Raised on the UI thread at each page load event, with arguments that carry no
            // fields, unlike WebView2's, which report success and status.
            Action loaded = () => BeginInvoke((Action)(() => NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs())));
            CoreWebView2 = await Task.Run(() => new CoreWebView2(environment.BrowserExecutable, loaded));
        }

        protected override void Dispose(bool disposing)
        {
            CoreWebView2?.Close();
            base.Dispose(disposing);
        }
    }
}

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
        internal string BrowserExecutable;

        /// <summary>
        /// When no browser is found, this throws FileNotFoundException, where WebView2 throws
        /// WebView2RuntimeNotFoundException; userDataFolder is ignored.
        /// </summary>
        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null, string userDataFolder = null)
        {
            string folder = Environment.GetEnvironmentVariable("WEBVIEW2_BROWSER_EXECUTABLE_FOLDER") ?? browserExecutableFolder;
            string browser = (folder ?? Environment.GetEnvironmentVariable("PATH")).Split(Path.PathSeparator)
                .Select(f => Path.Combine(f, "chromium")).FirstOrDefault(File.Exists)
                ?? throw new FileNotFoundException("Couldn't find a compatible WebView2 Runtime installation to host WebViews.");
            return Task.FromResult(new CoreWebView2Environment { BrowserExecutable = browser });
        }
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs { }

    public class CoreWebView2
    {
        readonly Process browser;
        readonly ClientWebSocket socket = new ClientWebSocket();
        readonly ConcurrentDictionary<int, TaskCompletionSource<JObject>> replies = new ConcurrentDictionary<int, TaskCompletionSource<JObject>>();
        int lastId;

        internal CoreWebView2(string browserExecutable, Action loaded)
        {
            string profile = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "webview2-" + Guid.NewGuid())).FullName;
            browser = Process.Start(browserExecutable, "--no-sandbox --disable-background-networking --disable-component-update --disable-sync --disable-quic"
                + " --no-first-run --log-level=3 --ignore-certificate-errors --remote-debugging-port=0 --user-data-dir=" + profile + " about:blank");
            string page = null;
            while (page == null)
            {
                Thread.Sleep(200);
                try
                {
                    string port = File.ReadAllLines(Path.Combine(profile, "DevToolsActivePort"))[0];
                    JArray targets = JArray.Parse(new WebClient().DownloadString("http://127.0.0.1:" + port + "/json/list"));
                    page = (string)targets.First(t => (string)t["type"] == "page")["webSocketDebuggerUrl"];
                }
                catch (Exception) { }
            }
            socket.ConnectAsync(new Uri(page), CancellationToken.None).Wait();
            new Thread(() => Read(loaded)) { IsBackground = true }.Start();
            Send("Page.enable", new { });
        }

        public void Navigate(string uri) => Send("Page.navigate", new { url = uri });

        public async Task<string> ExecuteScriptAsync(string javaScript)
        {
            JToken result = (await Send("Runtime.evaluate", new { expression = javaScript, returnByValue = true }))["result"];
            return result["exceptionDetails"] == null ? result["result"]["value"]?.ToString(Formatting.None) ?? "null" : "null";
        }

        internal void Close()
        {
            socket.Abort();
            if (!browser.HasExited) browser.Kill();
        }

        Task<JObject> Send(string method, object parameters)
        {
            var reply = new TaskCompletionSource<JObject>();
            lock (socket)
            {
                replies[++lastId] = reply;
                byte[] message = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { id = lastId, method, @params = parameters }));
                socket.SendAsync(new ArraySegment<byte>(message), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
            }
            return reply.Task;
        }

        void Read(Action loaded)
        {
            byte[] buffer = new byte[1 << 20];
            try
            {
                while (true)
                {
                    int length = 0;
                    WebSocketReceiveResult received;
                    do
                    {
                        received = socket.ReceiveAsync(new ArraySegment<byte>(buffer, length, buffer.Length - length), CancellationToken.None).Result;
                        length += received.Count;
                    } while (!received.EndOfMessage);
                    JObject reply = JObject.Parse(Encoding.UTF8.GetString(buffer, 0, length));
                    if ((string)reply["method"] == "Page.loadEventFired") loaded();
                    else if (reply["id"] != null && replies.TryRemove((int)reply["id"], out var caller)) caller.SetResult(reply);
                }
            }
            catch (Exception) { }
        }
    }
}
