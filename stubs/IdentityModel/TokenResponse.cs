// Stand-in for the IdentityModel package (3.x API): only the members Galdetec calls.
using System;
using System.Net;
using System.Text.Json;

namespace IdentityModel.Client
{
    public enum ResponseErrorType
    {
        None,
        Protocol,
        Http,
        Exception
    }

    /// <summary>
    /// The answer of a token endpoint. A JSON body with "error" is a protocol error; any other
    /// failed status is an HTTP error; a request that threw, or a success body that is not JSON,
    /// is an exception error.
    /// </summary>
    public class TokenResponse
    {
        internal TokenResponse(Exception exception)
        {
            Exception = exception;
            ErrorType = ResponseErrorType.Exception;
            Error = exception.Message;
        }

        internal TokenResponse(HttpStatusCode statusCode, string reasonPhrase, string raw)
        {
            HttpStatusCode = statusCode;
            Raw = raw;

            bool success = (int)statusCode >= 200 && (int)statusCode <= 299;
            JsonElement json;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(string.IsNullOrWhiteSpace(raw) ? "{}" : raw))
                {
                    json = document.RootElement.Clone();
                }
            }
            catch (JsonException exception)
            {
                if (success)
                {
                    Exception = exception;
                    ErrorType = ResponseErrorType.Exception;
                    Error = exception.Message;
                }
                else
                {
                    ErrorType = ResponseErrorType.Http;
                    Error = reasonPhrase;
                }

                return;
            }

            Error = ReadString(json, "error");
            ErrorDescription = ReadString(json, "error_description");
            AccessToken = ReadString(json, "access_token");
            IdentityToken = ReadString(json, "id_token");
            RefreshToken = ReadString(json, "refresh_token");
            TokenType = ReadString(json, "token_type");
            int.TryParse(ReadString(json, "expires_in"), out int expiresIn);
            ExpiresIn = expiresIn;

            if (Error != null)
            {
                ErrorType = ResponseErrorType.Protocol;
            }
            else if (!success)
            {
                ErrorType = ResponseErrorType.Http;
                Error = reasonPhrase;
            }
        }

        public string Raw { get; }

        public Exception Exception { get; }

        public ResponseErrorType ErrorType { get; }

        public HttpStatusCode HttpStatusCode { get; }

        public bool IsError => ErrorType != ResponseErrorType.None;

        public string Error { get; }

        public string ErrorDescription { get; }

        public string AccessToken { get; }

        public string IdentityToken { get; }

        public string RefreshToken { get; }

        public string TokenType { get; }

        public int ExpiresIn { get; }

        private static string ReadString(JsonElement json, string name)
        {
            if (json.ValueKind != JsonValueKind.Object || !json.TryGetProperty(name, out JsonElement value))
            {
                return null;
            }

            switch (value.ValueKind)
            {
                case JsonValueKind.String:
                    return value.GetString();
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return null;
                default:
                    return value.GetRawText();
            }
        }
    }
}
