using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Structure;
using File = System.IO.File;
using Xunit;

namespace Tests
{
    public class Part011LibraryTests
    {
        #region NetHelper

        /// <summary>
        /// A server on 127.0.0.1 that answers every request with the given bytes, after the given delay;
        /// with basic authentication it keeps the name of the user who asked last.
        /// </summary>
        private sealed class LocalServer : IDisposable
        {
            private readonly HttpListener m_Listener = new HttpListener();

            public string Url { get; private set; }

            public string LastUser { get; private set; }

            public LocalServer(byte[] content, int delayMilliseconds, AuthenticationSchemes authentication = AuthenticationSchemes.Anonymous)
            {
                m_Listener.AuthenticationSchemes = authentication;
                int port = FreePort();
                Url = "http://127.0.0.1:" + port + "/";
                m_Listener.Prefixes.Add(Url);
                m_Listener.Start();
                new Thread(() =>
                {
                    while (m_Listener.IsListening)
                    {
                        try
                        {
                            HttpListenerContext context = m_Listener.GetContext();
                            LastUser = context.User != null ? context.User.Identity.Name : null;
                            Thread.Sleep(delayMilliseconds);
                            context.Response.ContentLength64 = content.Length;
                            context.Response.OutputStream.Write(content, 0, content.Length);
                            context.Response.Close();
                        }
                        catch { }
                    }
                }) { IsBackground = true }.Start();
            }

            private static int FreePort()
            {
                System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                return port;
            }

            public void Dispose()
            {
                m_Listener.Close();
            }
        }

        [Fact]
        public void NetHelperDownloadsAFileAndAStream()
        {
            byte[] content = Encoding.ASCII.GetBytes("catalogue update index");
            using (LocalServer server = new LocalServer(content, 0, AuthenticationSchemes.Basic))
            {
                string target = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                NetHelper helper = new NetHelper();
                helper.UserName = "user";
                helper.Password = "secret";
                AsyncCompletedEventArgs fileDone = null;
                ManualResetEvent fileEvent = new ManualResetEvent(false);
                helper.DownloadFileCompleted += (s, e) => { fileDone = e; fileEvent.Set(); };
                helper.DownloadAsync(server.Url + "index.xml", target);
                Assert.True(fileEvent.WaitOne(10000));
                Assert.Null(fileDone.Error);
                Assert.False(fileDone.Cancelled);
                Assert.Equal(content, File.ReadAllBytes(target));
                Assert.Equal("user", server.LastUser);

                DownloadDataCompletedEventArgs dataDone = null;
                ManualResetEvent dataEvent = new ManualResetEvent(false);
                helper.DownloadDataCompleted += (s, e) => { dataDone = e; dataEvent.Set(); };
                helper.DownloadStreamAsync(server.Url + "index.xml");
                Assert.True(dataEvent.WaitOne(10000));
                Assert.Null(dataDone.Error);
                Assert.Equal(content, dataDone.Result);
            }
        }

        [Fact]
        public void NetHelperReportsACancelledDownload()
        {
            using (LocalServer server = new LocalServer(new byte[] { 1, 2, 3 }, 3000))
            {
                NetHelper helper = new NetHelper();
                AsyncCompletedEventArgs done = null;
                ManualResetEvent doneEvent = new ManualResetEvent(false);
                helper.DownloadFileCompleted += (s, e) => { done = e; doneEvent.Set(); };
                helper.DownloadAsync(server.Url + "update.zip", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
                helper.CancelDownloadAsync();
                Assert.True(doneEvent.WaitOne(10000));
                Assert.True(done.Cancelled);
            }
        }

        #endregion
    }
}
