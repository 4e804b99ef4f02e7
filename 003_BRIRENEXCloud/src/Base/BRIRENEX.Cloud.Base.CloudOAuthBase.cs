/*
 * Base for OAuth cloud providers. The constructor switches the provider to OAuth, makes
 * authentication always required and sets request bodies to form encoding. Authenticator exposes
 * the base authenticator as an OAuth object. TestTokens checks the stored tokens by opening a
 * throwaway copy of the provider and sorting any failure into a TokensValidation result.
 */
using System;
using System.Net;
using BRIRENEX.Cloud.Authentication;
using System.ComponentModel;


namespace BRIRENEX.Cloud.Base
{
    /// <summary>
    /// Provides a base implmentation for OAuth providers and containers
    /// </summary>
    [DesignTimeVisible(false)]
    public class CloudOAuthBase : CloudBase
    {


        /// <summary>
        /// Tests the Tokens and returns enum of the state of test inorder to validate the configuration and the token status
        /// </summary>
        public virtual TokensValidation TestTokens()
        {
            // The copy is built from the runtime type, so a subclass needs a constructor that
            // Activator.CreateInstance can call without arguments. The key and tokens are copied
            // so that Open runs with the same credentials on a separate instance rather than on
            // this one.
            try
            {
                //clone the current provider to avoid catching            
                var clone = (CloudOAuthBase)Activator.CreateInstance(GetType());
                clone.Authenticator.EncryptionKey = Authenticator.EncryptionKey;
                clone.Authenticator.SetTokens(Authenticator.GetTokens());


                clone.Open();
                return TokensValidation.TokensAreValid;
            }
            catch (Exception ex)
            {
                // Only an HTTP 401 counts as invalid or expired tokens, whether it comes from a
                // WebException carrying an HttpWebResponse or from a CloudWebException. Any other
                // failure, such as a timeout or a 500, gives UnableToValidate.
                if ((ex is WebException && ((WebException)ex).Response is HttpWebResponse && ((HttpWebResponse)((WebException)ex).Response).StatusCode == HttpStatusCode.Unauthorized)
                    || (ex is CloudWebException && ((CloudWebException)ex).StatusCode == HttpStatusCode.Unauthorized))
                {
                    return TokensValidation.InvalidTokensOrExpired;
                }
                return TokensValidation.UnableToValidate;
            }
        }

        protected override bool CantOpen
        {
            get
            {
                // Opening is blocked only when the base reports that it can't open and the
                // authenticator is in the middle of opening.
                return base.CantOpen && Authenticator.Opening;
            }
        }

        protected CloudOAuthBase()
        {
            base.Authenticator = null;
            _authenticationType = AuthenticationType.OAuth;
            _authenticationRequired = AuthenticationRequired.Always;
            RequestInfo.ContentType = "application/x-www-form-urlencoded";
        }


        protected override bool InternalRefreshAccess()
        {
            try
            {
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        #region Properties
        /// <summary>
        /// Gets OAuthentication object which hold the valid api configuration
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        public Authentication.OAuth Authenticator
        {
            get
            {
                // A direct cast, so it throws InvalidCastException if base.Authenticator holds an
                // object that is not OAuth.
                return (OAuth)base.Authenticator;
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Public entry point that delegates to the overridable InternalRefreshAccess.
        /// </summary>
        public bool RefreshAccess()
        {
            return InternalRefreshAccess();
        }

        #endregion

    }
}
