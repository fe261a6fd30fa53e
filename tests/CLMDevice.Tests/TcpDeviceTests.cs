/*
 * Tests TcpDevice against a small loopback server, and Network directly against local listeners.
 * Meter plays the remote meter: a background task accepts one client, and for each reply in turn
 * it reads one request up to a newline, records it and answers with the reply plus CR LF; when the
 * replies run out the task ends. The device tests cover polling, the overview and data lists, the
 * 500-row limit and the per-day log file, and the Network tests cover a peer that closes, a failed
 * connect followed by reconnects, and two connections receiving at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace CLMDevice.Tests
{
    public class TcpDeviceTests
    {
        /// <summary>
        /// A meter on loopback: answers each request with the next reply and keeps the requests.
        /// </summary>
        internal sealed class Meter : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port, which Port reads back once the listener has
            /// started.
            /// </summary>
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Set by the accept task, so Dispose closes it only if a client connected.
            /// </summary>
            private TcpClient _client;
            /// <summary>
            /// Added to from the accept task, under a lock on the list itself.
            /// </summary>
            public readonly List<string> Requests = new List<string>();

            public Meter(params string[] replies)
            {
                _listener.Start();
                // Accepts off the test thread, so the constructor returns before the device
                // connects.
                Task.Run(() =>
                {
                    _client = _listener.AcceptTcpClient();
                    var stream = _client.GetStream();
                    foreach (var reply in replies)
                    {
                        var request = new StringBuilder();
                        // Reads one byte at a time up to the newline, so how TCP splits the bytes
                        // does not matter; ReadByte returns -1 at the end of the stream, which
                        // ends the task.
                        while (!request.ToString().EndsWith("\n"))
                        {
                            var next = stream.ReadByte();
                            if (next < 0) return;
                            request.Append((char)next);
                        }
                        lock (Requests) Requests.Add(request.ToString());
                        var bytes = Encoding.ASCII.GetBytes(reply + "\r\n");
                        stream.Write(bytes, 0, bytes.Length);
                    }
                });
            }

            public int Port
            {
                get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
            }

            /// <summary>
            /// Closing the client ends the device's stream, and stopping the listener frees the
            /// port.
            /// </summary>
            public void Dispose()
            {
                if (_client != null) _client.Close();
                _listener.Stop();
            }
        }

        [Fact]
        public void PollsTheMeterAndShowsAndLogsEachReadingInTheDaysFile()
        {
            var configReader = ProgramFolder.Start();
            var logFileName = ProgramFolder.TempFile("meter.csv");
            // The device is expected to log into a file named after the log file with the day
            // appended as dd.MM.yyyy, in the same folder, and not into logFileName itself.
            var daysFileName = Path.Combine(Path.GetDirectoryName(logFileName), "meter_" + DateTime.Now.ToString("dd.MM.yyyy") + ".csv");
            // Two replies, each with five values written with decimal commas.
            using (var meter = new Meter("230,1;231,4;229,8;5,0;12,5", "260,0;228,0;231,0;5,1;12,4"))
            {
                var device = new TcpDevice("Meter", IPAddress.Loopback.ToString(), 1000, "TcpMeter", logFileName, configReader, true, DeviceType.Remote, new LanguageSource(), meter.Port);
                using (ProgramFolder.Show(device))
                {
                    device.OpenConnection(configReader.GetTransmissionMode("TcpMeter"));
                    var overview = device.DeviceControl.OverviewList;
                    // The current column repeats the received text, while minimum and maximum are
                    // shown as numbers, so the maximum 260,0 appears as 260.
                    ProgramFolder.WaitFor(() => device.DeviceControl.DataListView.Items.Count == 2 && overview.Items[0].SubItems[3].Text == "260");
                    // Polling stops before the window is disposed.
                    device.Stop();

                    // One request for each reply, each one "get data" ending in CR LF.
                    Assert.Equal(new[] { "get data\r\n", "get data\r\n" }, meter.Requests);
                    Assert.Equal(new[] { "OUT1", "260,0", "230,1", "260", "V", "No" }, ProgramFolder.Row(overview, 0));
                    Assert.Equal(new[] { "OUT2", "228,0", "228", "231,4", "V", "No" }, ProgramFolder.Row(overview, 1));
                    var row = ProgramFolder.Row(device.DeviceControl.DataListView, 0);
                    // The first column is a timestamp taken when the reading arrived.
                    Assert.Equal(DateTime.Today, DateTime.Parse(row[0]).Date);
                    Assert.Equal(new[] { "230,1", "231,4", "229,8", "5,0", "12,5" }, new ArraySegment<string>(row, 1, 5));
                }
            }
            Assert.False(File.Exists(logFileName));
            var lines = File.ReadAllLines(daysFileName);
            // A header plus one line per reading, each line starting with its timestamp.
            Assert.Equal(3, lines.Length);
            Assert.Equal("DateTime;OUT1;OUT2;OUT3;OUT4;OUT5", lines[0]);
            Assert.EndsWith(";230,1;231,4;229,8;5,0;12,5", lines[1]);
            Assert.EndsWith(";260,0;228,0;231,0;5,1;12,4", lines[2]);
        }

        [Fact]
        public void ReadingsFromTheNetworkThreadGoOnPast500Rows()
        {
            // No connection is opened here; readings are pushed straight into OnGetData.
            var device = new TcpDevice("Meter", "127.0.0.1", 1000, "TcpMeter", "", ProgramFolder.Start(), false, DeviceType.Remote, new LanguageSource(), 10001);
            using (ProgramFolder.Show(device))
            {
                ProgramFolder.OffTheWindowThread(() =>
                {
                    // 501 readings, of which only the last differs; the list is expected to stop
                    // at 500 rows.
                    for (int i = 0; i < 500; i++)
                        device.OnGetData("14.12.2026 10:00:00;230,1;231,4;229,8;5,0;12,5");
                    device.OnGetData("14.12.2026 10:00:01;260,0;231,4;229,8;5,0;12,5");
                });
                // Checked as soon as the worker has finished, with no further wait.
                Assert.Equal(500, device.DeviceControl.DataListView.Items.Count);
                Assert.Equal("260,0", device.DeviceControl.OverviewList.Items[0].SubItems[1].Text);
            }
        }

        [Fact]
        public void AConnectionClosedByTheMeterEndsTheReceiveLoopAndTheConnection()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var network = new Network();
            var events = 0;
            var disconnects = 0;
            network.OnDataReceivedEvent += (sender, e) => Interlocked.Increment(ref events);
            network.OnDisconnect += (sender, e) => Interlocked.Increment(ref disconnects);

            // The connect succeeds once the listener queues it, before it is accepted.
            Assert.True(network.OpenConnection(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port));
            // Accepted and closed at once, so the peer ends the connection without sending data.
            listener.AcceptTcpClient().Close();
            // Gives the receive loop time to see the end of the stream.
            Thread.Sleep(500);
            listener.Stop();

            // The closed stream is expected to raise no data event and exactly one disconnect.
            Assert.Equal(0, events);
            Assert.Equal(1, disconnects);
            Assert.False(network.Connected);
            network.CloseConnection();
        }

        [Fact]
        public void AFailedConnectIsNoConnectionAndADisconnectedNetworkConnectsAgain()
        {
            // A free port is taken and released again, so nothing listens on it for the first
            // connect.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var network = new Network();
            var connects = 0;
            var disconnects = 0;
            network.OnConnect += (sender, e) => connects++;
            network.OnDisconnect += (sender, e) => Interlocked.Increment(ref disconnects);
            // Answers the message box that shows a failed connect.
            using (var closer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // The failure box runs its own message loop, which keeps this timer ticking, so
                // closing every open form dismisses it and lets OpenConnection return.
                closer.Tick += (sender, e) => Array.ForEach(Application.OpenForms.Cast<Form>().ToArray(), form => form.Close());
                closer.Start();
                Assert.False(network.OpenConnection(IPAddress.Loopback, port));
                Assert.Equal(0, connects);

                // Listening on the same port again, so the same Network object can connect.
                listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                Assert.True(network.OpenConnection(IPAddress.Loopback, port));
                // Disconnect is expected to raise OnDisconnect, which is waited for while the
                // window pumps.
                network.Disconnect();
                ProgramFolder.WaitFor(() => disconnects == 1);
                Assert.True(network.OpenConnection(IPAddress.Loopback, port));
                Assert.True(network.Connected);
                // Two successful connects: the one before Disconnect and the one after it.
                Assert.Equal(2, connects);
            }
            network.Disconnect();
            listener.Stop();
        }

        [Fact]
        public void TwoConnectionsReceivingAtOnceKeepTheirOwnData()
        {
            // Each server sends only its own letter, so any other byte in an event means data
            // crossed between the connections.
            var letters = new[] { (byte)'A', (byte)'B' };
            var listeners = new TcpListener[2];
            var clients = new TcpClient[2];
            var senders = new Task[2];
            var received = new int[2];
            var foreign = 0;
            for (int n = 0; n < 2; n++)
            {
                // A copy of the loop variable for the closures, which run after the loop has
                // ended.
                var index = n;
                listeners[n] = new TcpListener(IPAddress.Loopback, 0);
                listeners[n].Start();
                var network = new Network();
                network.OnDataReceivedEvent += (sender, e) =>
                {
                    Interlocked.Add(ref received[index], e.ReceivedData.Length);
                    if (e.ReceivedData.Any(b => b != letters[index])) Interlocked.Increment(ref foreign);
                };
                network.OpenConnection(IPAddress.Loopback, ((IPEndPoint)listeners[n].LocalEndpoint).Port);
                clients[n] = listeners[n].AcceptTcpClient();
                // Created unstarted so that both senders start together and the two connections
                // receive at the same time.
                senders[n] = new Task(() =>
                {
                    var chunk = Enumerable.Repeat(letters[index], 1000).ToArray();
                    // 500 writes of 1000 bytes, 500000 bytes per connection.
                    for (int i = 0; i < 500; i++)
                        clients[index].GetStream().Write(chunk, 0, chunk.Length);
                });
            }
            Array.ForEach(senders, sender => sender.Start());
            Task.WaitAll(senders);
            // Events can split the data at any point, so the wait is on byte totals and not on
            // event counts.
            ProgramFolder.WaitFor(() => received[0] >= 500000 && received[1] >= 500000);
            Array.ForEach(clients, client => client.Close());
            Array.ForEach(listeners, listener => listener.Stop());

            // Exactly the bytes sent arrive on each connection, none lost and none doubled.
            Assert.Equal(new[] { 500000, 500000 }, received);
            Assert.Equal(0, foreign);
        }
    }
}
