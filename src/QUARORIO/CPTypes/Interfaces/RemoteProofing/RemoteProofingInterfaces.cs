/*
 * Holds a token response whose properties map to the snake_case JSON names of an OAuth 2.0-style
 * token reply, plus an email provider value and a name and address pair. Provider has no
 * JsonProperty, so Newtonsoft matches it by its own property name.
 */
using Newtonsoft.Json;

namespace QUARORIO.CPTypes.Interfaces.RemoteProofing
{
    public class TokenResponse
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }
        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
        [JsonProperty("scope")]
        public string Scope { get; set; }
        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        public EmailProviders Provider { get; set; }
    }

    public class EmailData
    {
        public string  Name { get; set; }
        public string  Email { get; set; }
    }
}
