/*
 * Result of a state request. It counts as successful exactly when error is null or empty, and in
 * that case ErrorMessage returns null.
 */
using System;

namespace Brivavan
{
    public class StateResponse
    {
        #region properties

        public string state;
        public string error;

        public bool IsSuccessful
        {
            get
            {
                return String.IsNullOrEmpty(error);
            }
        }

        public string ErrorMessage
        {
            get
            {
                if (!IsSuccessful)
                {
                    return error;
                }

                return null;
            }
        }

        #endregion properties

        #region methods

        #endregion methods

    }
}
