/*
 * Holds the JSON reply to a short-token validation, either an access token or an error string;
 * success and the error message are both judged from the error field alone.
 */
namespace Brivavan
{
    public class AccessTokenResponse : IResponse
    {
        public string access_token;
        public string error;

        #region IResponse Members

        /// <summary>
        /// A reply with neither field set counts as successful, because only error is checked.
        /// </summary>
        public bool IsSuccessful
        {
            get
            {
                return string.IsNullOrEmpty(this.error);
            }
        }

        public string ErrorMessage
        {
            get
            {
                if (this.IsSuccessful)
                {
                    return null;
                }
                else
                {
                    return this.error;
                }
            }
        }

        #endregion
    }
}
