using Autodesk.Forge;
using Autodesk.Forge.Client;


namespace Wellarix.BrilaTra.Common.Linkage.Bim360.Api
{
    /// <summary>
    /// Wraps the SDK's two-legged OAuth call, which needs only client credentials and no user
    /// sign-in.
    /// </summary>
    public interface ITwoLeggedApi : IApiAccessor
    {
        #region Synchronous Operations

        /// <summary>
        /// Get access token 
        /// </summary>
        /// <remarks>
        /// Creates a 2-legged access token.
        /// </remarks>
        /// <exception cref="Autodesk.Forge.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="clientId">ClientID (consumer key) from applications you've created on https://developer.autodesk.com </param>
        /// <param name="clientSecret">ClientSecret (consumer secret) from applications you've created on https://developer.autodesk.com </param>
        /// <param name="grantType">Grant type refers to the way an application gets an access token. For 2-legged OAuth, grant type is client_credentials.</param>
        /// <param name="scope">(optional, default to account:read) An enum value. As of now, we supports account:(read|write)</param>
        /// <returns>dynamic</returns>
        object Authenticate(string clientId, string clientSecret, string grantType, Scope[] scope = null);

        /// <summary>
        /// Get access token 
        /// </summary>
        /// <remarks>
        /// Creates a 2-legged access token.
        /// </remarks>
        /// <exception cref="Autodesk.Forge.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="clientId">ClientID (consumer key) from applications you've created on https://developer.autodesk.com </param>
        /// <param name="clientSecret">ClientSecret (consumer secret) from applications you've created on https://developer.autodesk.com </param>
        /// <param name="grantType">Grant type refers to the way an application gets an access token. For 2-legged OAuth, grant type is client_credentials.</param>
        /// <param name="scope">(optional, default to account:read) An enum value. As of now, we supports account:(read|write)</param>
        /// <returns>ApiResponse of dynamic</returns>
        ApiResponse<object> AuthenticateWithHttpInfo(string clientId, string clientSecret, string grantType, Scope[] scope = null);
        #endregion Synchronous Operations
        #region Asynchronous Operations

        /// <summary>
        /// Get access token 
        /// </summary>
        /// <remarks>
        /// Creates a 2-legged access token.
        /// </remarks>
        /// <exception cref="Autodesk.Forge.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="clientId">ClientID (consumer key) from applications you've created on https://developer.autodesk.com </param>
        /// <param name="clientSecret">ClientSecret (consumer secret) from applications you've created on https://developer.autodesk.com </param>
        /// <param name="grantType">Grant type refers to the way an application gets an access token. For 2-legged OAuth, grant type is client_credentials.</param>
        /// <param name="scope">(optional, default to account:read) An enum value. As of now, we supports account:(read|write)</param>
        /// <returns>Task of dynamic</returns>
        System.Threading.Tasks.Task<object> AuthenticateAsync(string clientId, string clientSecret, string grantType, Scope[] scope = null);

        /// <summary>
        /// Get access token 
        /// </summary>
        /// <remarks>
        /// Creates a 2-legged access token.
        /// </remarks>
        /// <exception cref="Autodesk.Forge.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="clientId">ClientID (consumer key) from applications you've created on https://developer.autodesk.com </param>
        /// <param name="clientSecret">ClientSecret (consumer secret) from applications you've created on https://developer.autodesk.com </param>
        /// <param name="grantType">Grant type refers to the way an application gets an access token. For 2-legged OAuth, grant type is client_credentials.</param>
        /// <param name="scope">(optional, default to account:read) An enum value. As of now, we supports account:(read|write)</param>
        /// <returns>Task of ApiResponse (dynamic)</returns>
        System.Threading.Tasks.Task<ApiResponse<object>> AuthenticateAsyncWithHttpInfo(string clientId, string clientSecret, string grantType, Scope[] scope = null);
        #endregion Asynchronous Operations

    }
}
