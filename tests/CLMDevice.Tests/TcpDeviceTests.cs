using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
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
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private TcpClient _client;
            public readonly List<string> Requests = new List<string>();

            public Meter(params string[] replies)
            {
                _listener.Start();
                Task.Run(() =>
                {
                    _client = _listener.AcceptTcpClient();
                    var stream = _client.GetStream();
                    foreach (var reply in replies)
                    {
                        var request = new StringBuilder();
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
            var daysFileName = Path.Combine(Path.GetDirectoryName(logFileName), "meter_" + DateTime.Now.ToString("dd.MM.yyyy") + ".csv");
            using (var meter = new Meter("230,1;231,4;229,8;5,0;12,5", "260,0;228,0;231,0;5,1;12,4"))
            {
                var device = new TcpDevice("Meter", IPAddress.Loopback.ToString(), 1000, "TcpMeter", logFileName, configReader, true, DeviceType.Remote, new LanguageSource(), meter.Port);
                using (ProgramFolder.Show(device))
                {
                    device.OpenConnection(configReader.GetTransmissionMode("TcpMeter"));
                    var overview = device.DeviceControl.OverviewList;
                    ProgramFolder.WaitFor(() => device.DeviceControl.DataListView.Items.Count == 2 && overview.Items[0].SubItems[3].Text == "260");
                    device.Stop();

                    Assert.Equal(new[] { "get data\r\n", "get data\r\n" }, meter.Requests);
                    Assert.Equal(new[] { "OUT1", "260,0", "230,1", "260", "V", "No" }, ProgramFolder.Row(overview, 0));
                    Assert.Equal(new[] { "OUT2", "228,0", "228", "231,4", "V", "No" }, ProgramFolder.Row(overview, 1));
                    var row = ProgramFolder.Row(device.DeviceControl.DataListView, 0);
                    Assert.Equal(DateTime.Today, DateTime.Parse(row[0]).Date);
                    Assert.Equal(new[] { "230,1", "231,4", "229,8", "5,0", "12,5" }, new ArraySegment<string>(row, 1, 5));
                }
            }
            Assert.False(File.Exists(logFileName));
            var lines = File.ReadAllLines(daysFileName);
            Assert.Equal(3, lines.Length);
            Assert.Equal("DateTime;OUT1;OUT2;OUT3;OUT4;OUT5", lines[0]);
            Assert.EndsWith(";230,1;231,4;229,8;5,0;12,5", lines[1]);
            Assert.EndsWith(";260,0;228,0;231,0;5,1;12,4", lines[2]);
        }

        [Fact]
        public void AConnectionClosedByTheMeterEndsTheReceiveLoopAndTheConnection()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var network = new Network();
            var events = 0;
            network.OnDataReceivedEvent += (sender, e) => Interlocked.Increment(ref events);

            Assert.True(network.OpenConnection(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port));
            listener.AcceptTcpClient().Close();
            Thread.Sleep(500);
            listener.Stop();

            Assert.Equal(0, events);
            Assert.False(network.Connected);
        }
    }
}
