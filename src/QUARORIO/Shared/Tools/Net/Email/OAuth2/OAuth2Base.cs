/*
 * Runs an OAuth2 authorization-code flow for a mail provider, keeps the resulting token in the
 * database under OAuthToken, and forwards sends to the chosen provider. The constructor reloads a
 * stored token and rebuilds the provider it names, while SetProvider opens an interactive sign-in
 * window, captures the code and exchanges it for tokens. IsJwtValid checks the access token's exp
 * claim and refreshes an expired token, and GetUserData reads identity claims from the same token.
 * SendEmailByToken needs EmailProvider set by one of the first two paths.
 */
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.Db;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Windows.Forms;

namespace QUARORIO.Shared.Tools.Net.Email.OAuth2
{
    public class OAuth2Base : IOAuth2Base
    {
        public event EventHandler<CPTypes.RemoteProofing.SentEmailEventArgs> EmailSent;

        private IDbCommon _dbCommon;
        private JwtSecurityTokenHandler jwtHandler;
        private IOAuthEmailProvider EmailProvider;
        private string _authorizationCode;
        private string _error; 
        /// <summary>
        /// Maps each provider to the class Activator instantiates; only Microsoft is listed, and
        /// any other value makes LoadEmailProvider return null.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<EmailProviders, Type> _providerMap =
            new System.Collections.Generic.Dictionary<EmailProviders, Type>
            {
                {EmailProviders.Microsoft, typeof(MicrosoftOAuth)},
            };

        /// <summary>
        /// Used as both keys in ReadDbInfo and WriteDbInfo to locate the serialized token.
        /// </summary>
        private const string DBToken = "OAuthToken";

        #region Constructor

        public OAuth2Base(IDbCommon dbCommon)
        {
            jwtHandler = new JwtSecurityTokenHandler();
            _dbCommon = dbCommon;
            ReadTokenFromDB();
            // Without a stored token, EmailProvider stays null until SetProvider runs.
            if (tokenResponse != null)
            {
                EmailProvider = LoadEmailProvider(tokenResponse.Provider);
            }
        }

        private IOAuthEmailProvider LoadEmailProvider(EmailProviders emailProviders)
        {
            if (_providerMap.ContainsKey(emailProviders))
            {
                // Needs a parameterless constructor. The subscription re-raises the provider's
                // EmailSent with this object as sender, so callers subscribe here rather than on
                // the provider.
                var emailProvider = (IOAuthEmailProvider)Activator.CreateInstance(_providerMap[emailProviders]);
                emailProvider.EmailSent += (sender, e) =>
                {
                    EmailSent?.Invoke(this, e);
                };
                return emailProvider;
            }
            return null;
        }

        #endregion

        #region Get Set

        public TokenResponse tokenResponse { get; set; }

        /// <summary>
        /// Converts tokenResponse to and from JSON; assigning null clears it, which is how the read
        /// and remove paths reset state.
        /// </summary>
        public string tokenResponseSerialized
        {
            get
            {
                return JsonConvert.SerializeObject(tokenResponse);
            }
            set
            {
                tokenResponse = null;
                if (value != null)
                {
                    tokenResponse = JsonConvert.DeserializeObject<TokenResponse>(value);
                }
            }
        }

        /// <summary>
        /// Reading this can cause network and database work: an expired but readable token triggers
        /// a refresh, and the check then repeats on whatever token results, so a failed refresh
        /// still yields false.
        /// </summary>
        public bool IsJwtValid
        {
            get
            {
                if (tokenResponse?.AccessToken == null)
                {
                    return false;
                }

                if (!jwtHandler.CanReadToken(tokenResponse?.AccessToken))
                {
                    return false;
                }
                if (TokenValidityCheck())
                {
                    return true;
                }

                RefreshTokenByAuthorizationCodeAsync(tokenResponse.Provider);
                return TokenValidityCheck();
            }
        }

        /// <summary>
        /// exp holds seconds since the Unix epoch, and a missing or non-numeric claim counts as
        /// expired. tokenResponse and a readable access token must already be checked, as
        /// IsJwtValid does, or ReadJwtToken throws.
        /// </summary>
        private bool TokenValidityCheck()
        {
            var token = jwtHandler.ReadJwtToken(tokenResponse.AccessToken);
            var expClaim = token.Claims.FirstOrDefault(c => c.Type == "exp")?.Value;

            if (expClaim != null && long.TryParse(expClaim, out long expUnix))
            {
                var expDateTime = DateTimeOffset.FromUnixTimeSeconds(expUnix).UtcDateTime;
                return expDateTime > DateTime.UtcNow;
            }
            return false;
        }

        #endregion

        #region Get Access Token By Authorization Token

        private void ReadTokenFromDB()
        {
            string tokenDetails;
            _dbCommon.ReadDbInfo(DBToken, DBToken, out tokenDetails);
            // An empty value, including the one RemoveTokenFromDB writes, clears both the token
            // and the captured code.
            if (!String.IsNullOrEmpty(tokenDetails))
            {
                tokenResponseSerialized = tokenDetails;
            }
            else
            {
                tokenResponseSerialized = null;
                _authorizationCode = null;
            }
        }

        private void WriteTokenToDB()
        {
            _dbCommon.WriteDbInfo(DBToken, DBToken, tokenResponseSerialized);
        }

        public void RemoveTokenFromDB()
        {
            tokenResponseSerialized = null;
            // Writes an empty string rather than the serialized getter, which would give the text
            // null for a null token. The reread then takes the empty branch and clears
            // _authorizationCode.
            _dbCommon.WriteDbInfo(DBToken, DBToken, string.Empty);
            ReadTokenFromDB();
        }

        private void GetAuthorizationCode()
        {
            if (EmailProvider == null)
            {
                return;
            }

            // The form runs on its own STA thread and message loop because Windows Forms requires
            // a single-threaded apartment. Application.Run returns when the form closes, and Join
            // makes the caller wait, so SetProvider stays synchronous.
            Thread authThread = new Thread(() =>
            {
                using (var form = new OAuth2Form(EmailProvider.RedirectUri))
                {
                    // Navigation waits for Load so the form exists before the authorization URL
                    // opens.
                    form.Load += (sender, e) =>
                    {
                        form.NavigateToAuthorizationUri(EmailProvider.GetAuthorizationUrl());
                    };

                    Application.Run(form);

                    if (!string.IsNullOrEmpty(form.AuthorizationCode))
                    {
                        _authorizationCode = form.AuthorizationCode;
                    }
                    else if (!string.IsNullOrEmpty(form.Error))
                    {
                        _error = form.Error;
                    }
                }
            });

            authThread.SetApartmentState(ApartmentState.STA);
            authThread.Start();
            authThread.Join();
        }

        private void GetTokenByAuthorizationCodeAsync(EmailProviders emailProviders)
        {
            // Passing EmailProviders.None clears the stored token instead of exchanging a code.
            if (emailProviders != EmailProviders.None)
            {
                // Without a captured code there is nothing to exchange.
                if (string.IsNullOrEmpty(_authorizationCode))
                {
                    return;
                }
                using (var client = new HttpClient())
                {
                    // The captured code is sent in the code field.
                    var content = new FormUrlEncodedContent(
                        new System.Collections.Generic.Dictionary<string, string>
                        {
                            { "client_id", EmailProvider.ClientId },
                            { "scope", EmailProvider.Scope },
                            { "code", _authorizationCode },
                            { "redirect_uri", EmailProvider.RedirectUri },
                            { "grant_type", "authorization_code" },
                        });
                    var response = client.PostAsync(EmailProvider.TokenUri, content).GetAwaiter().GetResult();

                    var responseString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    // The server's token JSON has no provider, so it is stamped before persisting;
                    // a failed response leaves the current token untouched.
                    if (response.IsSuccessStatusCode)
                    {
                        tokenResponseSerialized = responseString;
                        tokenResponse.Provider = emailProviders;
                        WriteTokenToDB();
                    }
                }
            }
            else
            {
                RemoveTokenFromDB();
            }
        }

        private void RefreshTokenByAuthorizationCodeAsync(EmailProviders emailProviders)
        {
            // Sends a refresh_token grant without scope. On success the whole tokenResponse is
            // replaced by the reply, restamped with the provider and persisted.
            if (tokenResponse?.Provider != EmailProviders.None)
            {
                using (var client = new HttpClient())
                {
                    var content = new FormUrlEncodedContent(
                        new System.Collections.Generic.Dictionary<string, string>
                        {
                            { "client_id", EmailProvider.ClientId },
                            { "grant_type", "refresh_token" },
                            { "refresh_token", tokenResponse.RefreshToken },
                            { "redirect_uri", EmailProvider.RedirectUri },
                        });
                    var response = client.PostAsync(EmailProvider.TokenUri, content).GetAwaiter().GetResult();

                    var responseString = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        tokenResponseSerialized = responseString;
                        tokenResponse.Provider = emailProviders;
                        WriteTokenToDB();
                    }
                }
            }
        }

        #endregion

        #region Email

        /// <summary>
        /// The provider must exist before the form can build its URL, and the code must be captured
        /// before it can be exchanged.
        /// </summary>
        public void SetProvider(EmailProviders emailProviders)
        {
            EmailProvider = LoadEmailProvider(emailProviders);
            GetAuthorizationCode();
            GetTokenByAuthorizationCodeAsync(emailProviders);
        }

        /// <summary>
        /// Uses the caller's accessToken, not tokenResponse.
        /// </summary>
        public string SendEmailByToken(string accessToken, string[] to, string subject, string body, bool isHtml, string[] cc, string[] bcc, string[] attachmentPaths)
        {

            return EmailProvider.SendEmailByToken(accessToken, to, subject, body, isHtml, cc, bcc, attachmentPaths);
        }
        #endregion

        #region Get User/ Tenant Details

        public EmailData GetUserData()
        {
            var handler = new JwtSecurityTokenHandler();

            if (!handler.CanReadToken(tokenResponse?.AccessToken))
            {
                return new EmailData();
            }

            JwtSecurityToken token = handler.ReadJwtToken(tokenResponse.AccessToken);

            var response = new EmailData();

            if (token?.Claims != null)
            {
                // Grouping by claim type tolerates repeated claims that a plain ToDictionary would
                // reject. The first value is taken and trimmed, and a missing claim leaves its
                // field null.
                var claimsDict = token.Claims.GroupBy(c => c.Type)
                           .ToDictionary(g => g.Key, g => g.Select(c => c.Value).ToList());

                claimsDict.TryGetValue("unique_name", out var emailValues);
                claimsDict.TryGetValue("name", out var nameValues);

                response.Email = emailValues?.FirstOrDefault()?.Trim();
                response.Name = nameValues?.FirstOrDefault()?.Trim();
            }

            return response;
        }

        #endregion
        /// <summary>
        /// The last code captured by the sign-in form; null after a read that found no stored
        /// token.
        /// </summary>
        public string AuthorizationCode
        {
            get { return _authorizationCode ; }
        }
    }
}
