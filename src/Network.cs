using System;
using System.Net.Sockets;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CLMDevice
{
    #region Network
    /// <summary>
    /// Klasse, dies alle Methoden zur TCPIP-Datenübertragung enthält.
    /// </summary>
    public class Network
    {
        /// <summary>
        /// Each Network instance has its own receive buffer, so each receive is copied out before
        /// the next BeginReceive reuses it; reads are capped at 8000 bytes each.
        /// </summary>
        private readonly byte[] DataBuffer = new byte[8000];
        #region Eigenschaften
        /// <summary>
        /// Property NetworkSocket. Zeigt den Socket un über diesen die Kommunikation läuft.
        /// </summary>
        protected Socket NetworkSocket { get; set; }

        /// <summary>
        /// Property RemoteEndPoint. Zeigt der IPEndPoint des gewünschten Kommunikationspartners.
        /// </summary>
        protected EndPoint RemoteEndPoint { get; set; }

        /// <summary>
        /// Property PfnCallBack. Zeikt auf eine Callback-Routine - Hier OnDataReceived.
        /// </summary>
        protected AsyncCallback PfnCallBack { get; set; }

        /// <summary>
        /// Property des Asynchronen Status
        /// </summary>
        protected IAsyncResult AsynResult { get; set; }

        /// <summary>
        /// Property Connected. Liefert den Zustand der Socketverbindung.
        /// </summary>
        public bool Connected
        {
            get
            {
                // Socket.Connected reflects the state after the last send or receive, not a live
                // check of the peer.
                return NetworkSocket != null && NetworkSocket.Connected;
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Event OnDataReceivedEvent. Wird ausgelöst, wenn Daten über den Socket empfangen wurden.
        /// </summary>
        public event EventHandler<OnDataReceivedEventArgs> OnDataReceivedEvent;

        /// <summary>
        /// Event OnDisconnect. Wird ausgelöst, wenn die Verbindung getrennt wurde.
        /// </summary>
        public event EventHandler<EventArgs> OnDisconnect;

        /// <summary>
        /// Event OnConnect. Wird ausgelöst, wenn eine Verbindung aufgebaut wurde.
        /// </summary>
        public event EventHandler<EventArgs> OnConnect;
        #endregion

        #region Methoden

        /// <summary>
        /// Copies nothing and runs on the receive callback thread, not the UI thread; handlers that
        /// touch controls must marshal.
        /// </summary>
        protected virtual void OnDataReceivedMsg(OnDataReceivedEventArgs e)
        {
            if (OnDataReceivedEvent != null)
                OnDataReceivedEvent(this, e);
        }

        /// <summary>
        /// Funktion OpenConnection. Baut eine Verbindung zu dem angegebenen Kommunikationspartner auf.
        /// <param name="ipAddress">IP-Addresse des Kommunikationspartners.</param>
        /// <param name="port">Der Port über den die Kommunikation aufgebaut werden soll.</param>
        /// </summary>
        public bool OpenConnection(IPAddress ipAddress, int port)
        {
            // A failed connect is shown in a message box and returns false, without OnConnect.
            try
            {
                SocketConnect(ipAddress, port);
            }
            catch (Exception ex)
            {
                MessageBox.Show( ex.Message);
                return false;
            }

            if (OnConnect != null)
                OnConnect(this, new EventArgs());

            // Starts the receive loop; without this call no data event is ever raised.
            WaitForData();
            return true;
        }

        /// <summary>
        /// Funktion Disconnect. Trennt die Verbindung.
        /// </summary>
        public void Disconnect()
        {
            // Throws if no socket was ever created or after CloseConnection set it to null.
            NetworkSocket.Close(); 
        }

        /// <summary>
        /// Funktion Send. Sended die in buffer angegebenen Daten an den aufgebauten Kommunikationspartner.
        /// <param name="buffer">Datenpuffer, der gesended werden soll.</param>
        /// </summary>
        public void Send(byte[] buffer)
        {
            // Sends on the connected TCP socket; RemoteEndPoint is the one stored by the last
            // OpenConnection.
            NetworkSocket.SendTo(buffer, RemoteEndPoint);
        }

        public void CloseConnection()
        {
            // Shutdown before Close lets pending data be flushed; it is skipped when the socket is
            // not connected, where it would throw.
            if (NetworkSocket.Connected)
                NetworkSocket.Shutdown(SocketShutdown.Both);
            NetworkSocket.Close();

            if (NetworkSocket.Connected)
            {
                Console.WriteLine("Network - CloseConnection: " + Convert.ToString(Marshal.GetLastWin32Error()));
            }

            // Gives the pending receive callback time to fail on the closed socket before the
            // references are cleared.
            System.Threading.Thread.Sleep(500);
            // Clearing the callback makes the next WaitForData rebind it, and a later
            // OpenConnection creates a new socket.
            NetworkSocket = null;
            PfnCallBack = null;
            AsynResult = null;
        }

        #region Private Methoden
        /// <summary>
        /// Funktion WaitForData. Baut einen globalen Puffer auf und wartet auf Daten über diesen.
        /// </summary>
        public void WaitForData()
        {
            if (NetworkSocket != null)
            {
                // The delegate is created once and reused for every BeginReceive.
                if (PfnCallBack == null)
                {
                    PfnCallBack = OnDataReceived;
                }
                try
                {
                    // Only one receive is outstanding at a time; the next starts from
                    // OnDataReceived after the buffer has been copied.
                    AsynResult = NetworkSocket.BeginReceive(DataBuffer, 0, DataBuffer.Length, SocketFlags.None, PfnCallBack, null);
                }
                catch (Exception ex)
                {
                    // The receive loop ends here, as when the connection was closed.
                    Console.WriteLine("Network -WaitforData:\t" + ex.Message);
                    if (OnDisconnect != null)
                        OnDisconnect(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Funktion SocketConnect. Baut den Socket auf und verbindet sich.
        /// <param name="ipAddress">IP-Addresse des Kommunikationspartners.</param>
        /// <param name="port">der Port über den die Kommunikation laufen soll.</param>
        /// </summary>
        private void SocketConnect(IPAddress ipAddress, int port)
        {
            RemoteEndPoint = new IPEndPoint(ipAddress, port);

            // A connected socket is reused; a closed or unconnected one is replaced by a new one.
            if (NetworkSocket == null || !NetworkSocket.Connected)
                NetworkSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);


            // ReceiveTimeout affects synchronous receives only, not BeginReceive.
            NetworkSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 5000);
            // ReuseAddress lets a new socket bind a local address still held by a closing one.
            NetworkSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
            NetworkSocket.Connect(RemoteEndPoint);
        }

        /// <summary>
        /// Funktion OnDataReceived. Wird aufgerufen, wenn Daten über den Socket gekommen sind.
        /// <param name="asyn">IAsyncResult der Status der Datenübertragung.</param>
        /// </summary>
        protected void OnDataReceived(IAsyncResult asyn)
        {
            var length = 0;
            try
            {
                // A length of 0 means the peer closed the connection.
                length = NetworkSocket.EndReceive(asyn);
            }
            catch (SocketException ex)
            {
                Console.WriteLine(ex.Message);
            }
            catch (ObjectDisposedException ex)
            {
                Console.WriteLine("Network -OnDataReceived\t" + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Network -OnDataReceived\t" + ex.Message);
            }

            // Nothing received, because the peer closed the connection or the receive failed,
            // ends the loop, since re-arming would fail again at once, closes the socket, so
            // that Connected turns false and no request goes to the closed connection, and
            // reports the disconnect.
            if (length == 0)
            {
                Disconnect();
                if (OnDisconnect != null)
                    OnDisconnect(this, new EventArgs());
                return;
            }

            var evData = new OnDataReceivedEventArgs(length);

            Buffer.BlockCopy(DataBuffer, 0, evData.ReceivedData, 0, length);

            OnDataReceivedMsg(evData);

            // Re-arms the loop; with the socket nulled by CloseConnection this does nothing.
            WaitForData();
        }
        #endregion
        #endregion
    }
    #endregion
}
