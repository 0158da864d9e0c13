/*
 * Implements string-backed enumerations: each subclass has a private constructor and a fixed set
 * of static readonly instances, so only those values exist. TypeSafeStringEnum stores the string,
 * returns it from ToString, and compares equal to another instance or a plain string with the same
 * text. StringKey supplies the keys passed to the localized text lookup, ProfileKey a profile data
 * key, and Error builds on the same base.
 */
using System;
using System.Collections.Generic;

namespace Brivavan
{
	/// <summary>
	/// A single key; its text is AccessToken, not the access_token literal that BrivavanAuth passes
	/// to the profile data calls.
	/// </summary>
	internal class ProfileKey : TypeSafeStringEnum
	{
		private ProfileKey(string key) : base(key) { }

		public static readonly ProfileKey AccessToken = new ProfileKey("AccessToken");
    }

    public class TypeSafeStringEnum
    {
        #region properties

        public string Value { get; private set; }

        #endregion properties

        #region constructors

        private TypeSafeStringEnum() { } // I don't want users calling this constructor, even internally

        protected TypeSafeStringEnum(string value)
        {
            Value = value;
        }

        #endregion constructors

        #region conversion to string

        public override string ToString()
        {
            return Value;
        }

        #endregion conversion to string

        #region equality

        /// <summary>
        /// Equality is by Value only. Two distinct instances with the same text are equal, and an
        /// instance equals the plain string with that text, so StringKey.msgAPIError equals
        /// "msgAPIError". A StringKey and an Error with the same text also compare equal. Any other
        /// object falls back to reference equality, and string comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        public override bool Equals(object obj)
        {
        	if (obj is TypeSafeStringEnum)
        	{
                return Value == ((TypeSafeStringEnum) obj).Value;
        	}

        	if (obj is string)
        	{
                return Value == (string)obj;
        	}

        	return base.Equals(obj);
        }

        #endregion equality

        #region predefined keys

        #endregion predefined keys

    }

    internal class StringKey : TypeSafeStringEnum
    {
        public static StringKey GetErrorKey(IResponse response)
        {
            if (response.IsSuccessful)
            {
                return null;
            }

            return null;
        }

        #region predefined keys

        /// <summary>
        /// Private, so the static fields below are the only StringKey values.
        /// </summary>
        private StringKey(string key) : base(key) { }

        public static readonly StringKey chkRecordStream = new StringKey("chkRecordStream");
        /// <summary>
        /// The stored key is btnAuthorize, not the field name; lookups use the stored text.
        /// </summary>
        public static readonly StringKey lblAuthorize = new StringKey("btnAuthorize");
        public static readonly StringKey lblDeauthorize = new StringKey("lblDeauthorize");
        public static readonly StringKey lblClickAuthorize = new StringKey("lblClickAuthorize");
        public static readonly StringKey lblTranscoder = new StringKey("lblTranscoder");
        public static readonly StringKey lblTranscoderDetails = new StringKey("lblTranscoderDetails");
        public static readonly StringKey lnkSignUpHere = new StringKey("lnkSignUpHere");
        public static readonly StringKey msgAuthorizeRequired = new StringKey("msgAuthorizeRequired");
        public static readonly StringKey msgShortTokenEmpty = new StringKey("msgShortTokenEmpty");
        public static readonly StringKey titleAuthPopup = new StringKey("titleAuthPopup");
        public static readonly StringKey btnFinish = new StringKey("btnFinish");

        public static readonly StringKey msgAPIError = new StringKey("msgAPIError");
        public static readonly StringKey msgGetTranscoderError404 = new StringKey("msgGetTranscoderError404");
        public static readonly StringKey msgGetAccessTokenError401 = new StringKey("msgGetAccessTokenError401");
        public static readonly StringKey msgGetAccessTokenError404 = new StringKey("msgGetAccessTokenError404");
        public static readonly StringKey msgChannelDescriptionEmpty = new StringKey("msgChannelDescriptionEmpty");
        public static readonly StringKey msgGameNameEmpty = new StringKey("msgGameNameEmpty");
        public static readonly StringKey msgInvalidCredentials = new StringKey("msgInvalidCredentials");
        public static readonly StringKey msgReauthorizeRequired = new StringKey("msgReauthorizeRequired");
        public static readonly StringKey msgStreamApiError = new StringKey("msgStreamApiError");
        public static readonly StringKey msgUnregisteredError = new StringKey("msgUnregisteredError");
        public static readonly StringKey msgVerificationCancelled = new StringKey("msgVerificationCancelled");
        public static readonly StringKey msgVerificationCodeError = new StringKey("msgVerificationCodeError");

        public static readonly StringKey fmtAutoBitrateResult = new StringKey("fmtAutoBitrateResult");
        public static readonly StringKey fmtAutoIngestAfter = new StringKey("fmtAutoIngestAfter");
        public static readonly StringKey lblAutoIngestBefore = new StringKey("lblAutoIngestBefore");
        public static readonly StringKey lblAutoIngestName = new StringKey("lblAutoIngestName");
        public static readonly StringKey lblBwTestStarted = new StringKey("lblBwTestStarted");
        public static readonly StringKey lblBwTestFailed = new StringKey("lblBwTestFailed");
        public static readonly StringKey lblTip = new StringKey("lblTip");
        public static readonly StringKey lblTipRequiredHw = new StringKey("lblTipRequiredHw");
        public static readonly StringKey lblTipRequiredUpload = new StringKey("lblTipRequiredUpload");
        public static readonly StringKey lblTipRequiredUploadAndHw = new StringKey("lblTipRequiredUploadAndHw");

        #endregion predefined keys

        /// <summary>
        /// Maps three predefined Error instances to their message keys. Static initializers run in
        /// textual order, so the keys above are set before this is built.
        /// </summary>
        private static IDictionary<Error, StringKey> ErrorKeys = new Dictionary<Error, StringKey>
            {
                { Error.InvalidCredentials, msgInvalidCredentials },
                { Error.ServerError, msgAPIError },
			    { Error.InvalidToken, msgReauthorizeRequired }
            };
    }
}
