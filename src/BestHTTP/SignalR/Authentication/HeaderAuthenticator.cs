using BestHTTP.SignalR.Hubs;
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Authentication
{
    /// <summary>
    /// Authenticate a connection with adding a Token header to every request.
    /// </summary>
    internal class HeaderAuthenticator : IAuthenticationProvider
    {
        #region Public Properties

        /// <summary>
        /// Token that will be added to every request as a "Token" header. Use null to remove an existing header.
        /// </summary>
        public string Token { get; private set; }

        #endregion

        #region Constructors

        public HeaderAuthenticator(string token)
        {
            this.Token = token;
        }

        #endregion

        #region Public Interface Implementation

        /// <summary>
        /// Returning false means there is no separate authentication step; the token travels only
        /// as a header added in PrepareRequest.
        /// </summary>
        public bool IsPreAuthRequired { get { return false; } }

        public event OnAuthenticationSuccededDelegate OnAuthenticationSucceded;
        public event OnAuthenticationFailedDelegate OnAuthenticationFailed;

        public void StartAuthentication()
        {}

        /// <summary>
        /// Runs for every request the connection makes, so each one carries the Token given to the
        /// constructor.
        /// </summary>
        public void PrepareRequest(HTTPRequest request, RequestTypes type)
        {
            request.SetHeader("Token", this.Token);
        }
        #endregion
    }
}
