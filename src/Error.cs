/*
 * Defines the known API error codes as a closed set of typed string keys, each carrying a
 * description and the HTTP status it arrives with. Errors are found by key through TypeDict or by
 * status code, and the status lookup falls back to ServerError when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Brivavan
{
	internal class Error : TypeSafeStringEnum
	{
		#region properties

    	public HttpStatusCode StatusCode { get; private set; }
		public string Message { get; private set; }

		#endregion properties

		#region get error

		/// <summary>
		/// Returns null for a key not in TypeDict; a null key makes TryGetValue throw
		/// ArgumentNullException.
		/// </summary>
		public static Error TryGetError(string key)
        {
            Error error = null;
            TypeDict.TryGetValue(key, out error);

            return error;
        }

		/// <summary>
		/// Picks whichever matching entry the dictionary enumerates first, so a 400 gives one of
		/// the three BadRequest errors. A status with no entry, such as 500, makes First throw
		/// InvalidOperationException, and the catch turns that into ServerError.
		/// </summary>
		public static Error TryGetError(HttpStatusCode statusCode)
		{
			Error error = null;

			try
			{
				error = TypeDict.Values.First(e => e.StatusCode.Equals(statusCode));
				if (error == null)
				{
					throw new System.ArgumentException("error for HTTP status code not defined:" + statusCode);
				}
			}
			catch (System.Exception)
			{
				error = Error.ServerError;
			}

			return error;
		}

		#endregion get error
		
		#region conversion to string

		/// <summary>
		/// Produces text such as Error: not_found; Message: the description; HTTP response:
		/// NotFound.
		/// </summary>
		public override string ToString()
        {
			return string.Format("Error: {0}; Message: {1}; HTTP response: {2}", base.ToString(), this.Message, this.StatusCode.ToString());
        }

        #endregion conversion to string

        #region constructors

        private Error(string errorKey, string errorMessage, HttpStatusCode code) : base(errorKey) 
		{
			this.Message = errorMessage;
			this.StatusCode = code;
        }

        #endregion constructors

        #region predefined keys

		public static readonly Error InvalidRequest = new Error("invalid_request", "one or more required parameters are missing (400)", HttpStatusCode.BadRequest);

		public static readonly Error InvalidClient = new Error("invalid_client", "the referred Client is missing, the secret is wrong or the authorization requester Client and token requester Client does not match (400)", HttpStatusCode.BadRequest);

        public static readonly Error InvalidCredentials = new Error("invalid_credentials", "the username or password is invalid (400)", HttpStatusCode.BadRequest);

		public static readonly Error InvalidToken = new Error("invalid_token", "The provided Access Token is missing, revoked, expired or malformed. (401)", HttpStatusCode.Unauthorized);

		public static readonly Error LackOfOwnership = new Error("lack_of_ownership", "The given channel does not belong to the user. (403)", HttpStatusCode.Forbidden);

		public static readonly Error ChannelNotFound = new Error("not_found", "The given channel does not exist. (404)", HttpStatusCode.NotFound);

		public static readonly Error ServerError = new Error("server_error", "The Server cannot handle the request at this moment for some reason. Try again later. (503)", HttpStatusCode.ServiceUnavailable);

		public static readonly Error ServerError502 = new Error("client_error", "The Server cannot handle the request at this moment for some reason. Try again later. (502)", HttpStatusCode.BadGateway);

		#endregion predefined keys

		#region all keys defined

		/// <summary>
		/// Static initializers run in textual order, so this dictionary is built after every error
		/// above exists. A new error must be declared above it and added here to be found by either
		/// lookup.
		/// </summary>
		private static readonly IDictionary<string, Error> TypeDict = new Dictionary<string, Error>
        {
			{ InvalidClient.Value, InvalidClient },
			{ InvalidCredentials.Value, InvalidCredentials },
			{ InvalidRequest.Value, InvalidRequest },
			{ InvalidToken.Value, InvalidToken },
			{ LackOfOwnership.Value, LackOfOwnership },
			{ ChannelNotFound.Value, ChannelNotFound },
			{ ServerError.Value, ServerError },
			{ ServerError502.Value, ServerError502 }
		};

		#endregion all keys defined
	}
}
