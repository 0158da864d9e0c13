/*
 * String constants for transcoder states. Started and Stopped are compared with the state text the
 * API returns, while GetState produces the four error values itself.
 */
namespace Brivavan
{
    public class State
    {
        public const string Started = "started";
        public const string Starting = "starting";
        public const string Stopped = "stopped";
        public const string NotSuccessful = "not-successful";
        public const string NotFound = "not-found";
        public const string ApiError = "api-error";
        public const string OtherError = "other-error";
        public const string Unknown = "unknown";
    }
}
