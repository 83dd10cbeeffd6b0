using System;

using GooglePlayGames.BasicApi;

namespace GooglePlayGames {
    /// <summary>
    /// Platform hooks the Play Games client relies on: configuration, a token client for each
    /// player, and player stats.
    /// </summary>
    interface IClientImpl {
        PlatformConfiguration CreatePlatformConfiguration();
        /// <summary>
        /// Each token client is created for one player id; reset is passed through unchanged.
        /// </summary>
        TokenClient CreateTokenClient(string playerId, bool reset);

        /// <summary>
        /// apiClientPtr is a native pointer owned by the caller. Stats come back through the
        /// callback together with a status code, not as a return value.
        /// </summary>
        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);
    } // interface IClientImpl


    /// <summary>
    /// Progress is a double here, while GameCenterImpl.ReportProgress takes a float. The callback
    /// receives a single bool outcome.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    /// <summary>
    /// Fetches the necessary tokens to prove to your server that authentication
    /// was successful.
    /// </summary>
    internal interface TokenClient {
        /// <summary>
        /// Fetches the account email address of the player. Email
        /// addresses are a Google-only concept and are not guaranteed
        /// to correspond to the player identity forwarded by your
        /// external service. Requires apporval from Google to use.
        /// </summary>
        string GetEmail();
        /// <summary>
        /// Callback form of GetEmail above: it gives a status code along with the address, so a
        /// failure can be told apart from an empty result.
        /// </summary>
        void GetEmail(Action<CommonStatusCodes, string> callback);

        /// <summary>
        /// Gets the OAuth 2.0 access token which is used for Google Play
        /// Game Services implementation of
        /// <a href="https://tools.ietf.org/html/draft-ietf-oauth-saml2-bearer-08">OAuth 2.0 SAML Bearer Assertion Profiles</a>.
        /// This token can be used to access Games without the need of using
        /// another Google flows to get access token like
        /// <a href="https://developers.google.com/identity/protocols/OAuth2ForDevices">OAuth 2.0 for TV and Limited-Input Device Applications</a>.
        /// </summary>
        /// <returns>The OAuth2 access token.</returns>
        string GetAccessToken();

        /// <summary>
        /// Retrieves an OpenID Connect ID token which can be used to identify
        /// the player to a custom backend server (rather than using the Google
        /// Play Games Services Backend).
        /// </summary>
        /// <param name="serverClientId">This is the OAuth2 Client ID of the
        /// server-side component of the game.</param>
        /// <returns>The callback to be invoked after the token has been
        /// retrieved. The second argument will be the ID token.</returns>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        /// <summary>
        /// Sets an optional "rationale" which is displayed to the user when
        /// consent is requested (asynchronously) when fetching the access token
        /// should you need server auth in the future. Before calling this
        /// method, the token is fetched without displaying any UI to the user,
        /// but with this method, the retried get access token operation will
        /// result in a UI being shown to the user. This method must be called
        /// before the configuration is loaded for the PlayGamesPlatform.
        /// </summary>
        /// <param name="rationale">Rationale to show to the user when asked
        /// to grant offline access.</param>
        void SetRationale(string rationale);
    } // interface TokenClient
} // namespace GooglePlayGames
