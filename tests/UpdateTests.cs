/*
 * Points the default web proxy at a local HttpListener so UpdateUtil's request for the latest
 * version is answered by the test, then checks how the answer is read. A 200 carrying a four-part
 * version sets the string and its four numbers; a 404 leaves the last version string as it was.
 * Each test puts back the proxy it found.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Dropresize.Tests
{
    public class UpdateTests
    {
        // Answers every request with the status and body given, as the update server (or a proxy in front of it) would.
        static HttpListener Serve(int status, string body)
        {
            // Binding port 0 lets the system choose a free port; the listener stops at once so
            // HttpListener can take that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            HttpListener listener = new HttpListener();
            // Mono matches a proxied request by its own host, updates.example: only a wildcard prefix takes it.
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            // A background thread answers requests one at a time until the listener closes; the
            // exception GetContext throws on close lands in the catch, and the loop then ends
            // because IsListening is false.
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = listener.GetContext();
                        byte[] bytes = Encoding.ASCII.GetBytes(body);
                        context.Response.StatusCode = status;
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
            // Every request that takes the default proxy now reaches the local server, whatever
            // host the update address names.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
            return listener;
        }

        [Fact]
        public void UpdateCheckReadsTheServedVersionAndSeesItIsLater()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            HttpListener server = Serve(200, "1.2.0.0");
            try
            {
                UpdateUtil updates = UpdateUtil.Instance;
                updates.saveCurrentVersionNumber("1.0.0.0");
                updates.getLatestVersionNumber();
                Assert.Equal("1.2.0.0", updates.LatestVersionString);
                // The served string is split on dots into milestone, design, feature and bugfix,
                // in that order.
                Assert.Equal(new[] { 1, 2, 0, 0 }, new[] { updates.LatestMilestone, updates.LatestDesign, updates.LatestFeature, updates.LatestBugfix });
                // checkAndDisplayUpdate's rule (the test host's own ProductVersion is not four numbers)
                Assert.True(updates.LatestMilestone > updates.CurrentMilestone || updates.LatestDesign > updates.CurrentDesign
                    || updates.LatestFeature > updates.CurrentFeature || updates.LatestBugfix > updates.CurrentBugfix);
            }
            finally
            {
                server.Close();
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void UpdateCheckKeepsTheLastVersionWhenTheServerFails()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            HttpListener server = Serve(404, "not found");
            try
            {
                UpdateUtil.Instance.LatestVersionString = "1.0.0.0";
                UpdateUtil.Instance.getLatestVersionNumber();
                Assert.Equal("1.0.0.0", UpdateUtil.Instance.LatestVersionString);
            }
            finally
            {
                server.Close();
                WebRequest.DefaultWebProxy = proxy;
            }
        }
    }
}
