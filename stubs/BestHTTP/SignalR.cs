// Stand-in for BestHTTP's SignalR client: hands on to Microsoft.AspNetCore.SignalR.Client.
// Open connects with the headers the authentication provider sets; callbacks reach the scripts
// on the main thread.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BestHTTP.SignalR.Authentication;
using BestHTTP.SignalR.Hubs;
using BestHTTP.SignalR.Messages;
using Microsoft.AspNetCore.SignalR.Client;

namespace BestHTTP
{
    public class HTTPRequest
    {
        public readonly Dictionary<string, string> Headers = new Dictionary<string, string>();
        public void SetHeader(string name, string value) => Headers[name] = value;
    }
}

namespace BestHTTP.SignalR
{
    public enum RequestTypes { Negotiate, Connect, Start, Poll, Send, Reconnect, Abort, Ping }

    public delegate void OnConnectedDelegate(Connection connection);
    public delegate void OnErrorDelegate(Connection connection, string error);
    public delegate void OnClosedDelegate(Connection connection);
    public delegate void OnNonHubMessageDelegate(Connection connection, object data);

    public class Connection
    {
        readonly Uri uri;
        readonly Dictionary<string, Hub> hubs = new Dictionary<string, Hub>();
        internal HubConnection client;
        public IAuthenticationProvider AuthenticationProvider;
        public event OnConnectedDelegate OnConnected;
        public event OnErrorDelegate OnError;
        public event OnClosedDelegate OnClosed;
        public event OnNonHubMessageDelegate OnNonHubMessage;

        public Connection(Uri uri, string[] hubNames)
        {
            this.uri = uri;
            foreach (var name in hubNames) hubs[name] = new Hub(name, this);
        }

        public Hub this[string hubName] => hubs[hubName];

        public void Open()
        {
            var request = new HTTPRequest();
            // PrepareRequest is called once, for Connect only, and StartAuthentication is never
            // called, even when IsPreAuthRequired is true. BestHTTP's Connection authenticates
            // first in that case and prepares every request it sends.
            AuthenticationProvider?.PrepareRequest(request, RequestTypes.Connect);
            client = new HubConnectionBuilder().WithUrl(uri, o => { foreach (var h in request.Headers) o.Headers[h.Key] = h.Value; }).Build();
            foreach (var hub in hubs.Values) hub.Bind();
            client.Closed += e => { UnityEngine.Player.Post(() => OnClosed?.Invoke(this)); return Task.CompletedTask; };
            UnityEngine.Player.idleSleep = 5;
            var start = client.StartAsync().ContinueWith(t => UnityEngine.Player.Post(() =>
            {
                if (t.IsFaulted) OnError?.Invoke(this, t.Exception.GetBaseException().Message);
                else OnConnected?.Invoke(this);
            }));
            UnityEngine.Player.Track(start);
        }

        internal void Fail(string error) => UnityEngine.Player.Post(() => OnError?.Invoke(this, error));
    }
}

namespace BestHTTP.SignalR.Hubs
{
    public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);

    public class Hub
    {
        public string Name { get; }
        readonly Connection connection;
        readonly Dictionary<string, OnMethodCallCallbackDelegate> handlers = new Dictionary<string, OnMethodCallCallbackDelegate>();

        internal Hub(string name, Connection connection) { Name = name; this.connection = connection; }

        public void On(string method, OnMethodCallCallbackDelegate callback)
        {
            handlers[method] = callback;
            if (connection.client != null) Bind(method, callback);
        }

        internal void Bind() { foreach (var h in handlers) Bind(h.Key, h.Value); }

        /// <summary>
        /// Handlers are bound for exactly two string arguments, so a server call with another count
        /// or type never reaches the callback. BestHTTP passes on whatever arguments the message
        /// carries.
        /// </summary>
        void Bind(string method, OnMethodCallCallbackDelegate callback) =>
            connection.client.On(method, new[] { typeof(string), typeof(string) }, args =>
            {
                UnityEngine.Player.Post(() => callback(this, new MethodCallMessage(method, args)));
                return Task.CompletedTask;
            });

        public bool Call(string method, params object[] args)
        {
            if (connection.client == null) return false;
            var call = connection.client.InvokeCoreAsync(method, args).ContinueWith(t => { if (t.IsFaulted) connection.Fail(t.Exception.GetBaseException().Message); });
            UnityEngine.Player.Track(call);
            return true;
        }
    }
}

namespace BestHTTP.SignalR.Messages
{
    public class MethodCallMessage
    {
        public string Method { get; }
        public object[] Arguments { get; }
        public MethodCallMessage(string method, object[] arguments) { Method = method; Arguments = arguments; }
    }
}

namespace BestHTTP.SignalR.Authentication
{
    public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
    public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);

    public interface IAuthenticationProvider
    {
        bool IsPreAuthRequired { get; }
        event OnAuthenticationSuccededDelegate OnAuthenticationSucceded;
        event OnAuthenticationFailedDelegate OnAuthenticationFailed;
        void StartAuthentication();
        void PrepareRequest(HTTPRequest request, RequestTypes type);
    }
}
