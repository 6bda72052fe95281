using System;
using System.Net;
using System.Net.Sockets;

using MvvmCross.Platform.Core;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using JavaException = Java.Lang.Exception;

using MelnoVia.Core.Services;
using MelnoVia.Droid.Utils;


namespace MelnoVia.Droid.Services
{
    /// <summary>
    /// Reachability needs both an active network and an address set through CheckByAddress or
    /// CheckByHostname; until then IsReachable stays false.
    /// </summary>
    public class DroidZenritixNetworkService : MvxMainThreadDispatchingObject, IZenritixNetworkService
    {
        public bool IsReachable { get; private set; }

        /// <summary>
        /// The connection type to monitor.
        /// </summary>
        private ZenritixNetworkConnectionTypes _connectionTypesToMonitor;

        /// <summary>
        /// The connectivity manager.
        /// </summary>
        private ConnectivityManager _connectivityManager;

        /// <summary>
        /// The action to inform the assigned service of network
        /// connection type changes.
        /// </summary>
        private Action<bool> _networkChangedAction;

        /// <summary>
        /// The address to check against.
        /// </summary>
        private int _address = -1;

        /// <summary>
        /// The registered receiver, while monitoring.
        /// </summary>
        private NetworkStateChangedReceiver _receiver;

        public bool IsReachableBy(ZenritixNetworkConnectionTypes connectionType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Set connection type(s) to be monitored for connectivity change.
        /// </summary>
        /// <param name="whichConnectionTypes">Connection type(s) to be monitored.</param>
        public void SetNetworkConnectionTypeToCheck (ZenritixNetworkConnectionTypes whichConnectionTypes)
        {
            _connectionTypesToMonitor = whichConnectionTypes;
        }

        /// <summary>
        /// Check by IP address represented by a string. This enables checking if
        /// a certain server is reachable.
        /// </summary>
        /// <param name="addressAsString">The IP address to be checked.</param>
        public void CheckByAddress(string addressAsString)
        {
            // IPAddress.Parse throws FormatException on a malformed string, leaving the previous
            // address in place.
            var addr = IPAddress.Parse(addressAsString);
            var addrBytes = addr.GetAddressBytes();

            if (addrBytes != null)
            {
                // Only the first four bytes are read, and fewer than four throws
                // IndexOutOfRangeException.
                _address = BytesToInt(addrBytes);
            }
        }

        /// <summary>
        /// Check by hostname. This enables checking if
        /// a certain server is reachable.
        /// </summary>
        /// <param name="hostname">The host name to check.</param>
        public void CheckByHostname(string hostname)
        {
            var addrBytes = LookupHost(hostname);

            // An unknown host yields null, so a failed lookup keeps the previous address, or -1 if
            // none was ever set.
            if (addrBytes != null)
            {
                _address = BytesToInt(addrBytes);
            }
        }

        /// <summary>
        /// Start monitoring network connection. This
        /// adds and registers a BroadcastReceiver.
        /// </summary>
        /// <param name="onNetworkChangedAction">
        /// Action communicating the network connection type change (true / false)
        /// </param>
        public void StartMonitoring(Action<bool> onNetworkChangedAction = null)
        {
            this._networkChangedAction = onNetworkChangedAction;

            this._connectivityManager = (ConnectivityManager)
                Application.Context.
                GetSystemService (Context.ConnectivityService);

            // Evaluated once before registering, so IsReachable and the callback reflect the
            // current state without waiting for the first broadcast.
            this.NetworkStateChanged();

            if (this._receiver == null)
            {
                this._receiver = new NetworkStateChangedReceiver
                    {NetworkService = this};

                Application.Context.RegisterReceiver(
                    this._receiver,

                    new IntentFilter (ConnectivityManager.ConnectivityAction));
            }
        }

        /// <summary>
        /// Stop monitoring network connection.
        /// This unregisters the receiver and sets the connectivity manager reference to null.
        /// </summary>
        public void StopMonitoring()
        {
            if (this._receiver != null)
            {
                Application.Context.UnregisterReceiver(this._receiver);
                this._receiver = null;
            }

            // With the manager null, NetworkStateChanged returns early, so later broadcasts
            // neither update IsReachable nor invoke the callback.
            this._connectivityManager = null;
        }

        /// <summary>
        /// Gets the IP address of a host.
        /// </summary>
        /// <returns>IP address of a host or <c>null</c> if not reachable.</returns>
        /// <param name="hostname">The hostname.</param>
        private static byte[] LookupHost(string hostname)
        {
            Java.Net.InetAddress inetAdr;

            try
            {
                inetAdr = Java.Net.InetAddress.GetByName(hostname);
            }
            catch (Java.Net.UnknownHostException)
            {
                return null;
            }

            return inetAdr.GetAddress();
        }

        /// <summary>
        /// Bytes to int conversion helper for the address.
        /// </summary>
        /// <returns>The 4 byte address as Int(32)</returns>
        /// <param name="ipAddress">IP address as byte array.</param>
        private static int BytesToInt(byte[] ipAddress)
        {
            return ((ipAddress[3] & 0xFF) << 24 | (ipAddress[2] & 0xFF) << 16 |
                    (ipAddress[1] & 0xFF) << 8 | ipAddress[0] & 0xFF);
        }

        /// <summary>
        /// Raise the network changed event if available.
        /// </summary>
        public void NetworkStateChanged()
        {
            if (this._connectivityManager == null)
            {
                return;
            }

            var netInfo = this._connectivityManager.ActiveNetworkInfo;

            // Connecting counts as connected. _address of -1 means no address was set, which keeps
            // the result false whatever the network.
            var hasConnection = netInfo != null && netInfo.IsConnectedOrConnecting && this._address != -1;

            this.IsReachable = hasConnection;

            if (this._networkChangedAction != null)
            {
                // Invoked on every call, even when the value has not changed.
                this._networkChangedAction.Invoke(IsReachable);
            }
        }
    }
}
