/*
 * Declares a delegate type that maps a short token string to a bool, plus one shared string
 * constant.
 */
namespace Brivavan
{
	internal delegate bool CheckCredentialsDelegate(string shortToken);

	internal static class Constants {
		public const string NULL_PLACEHOLDER = "0";
	}
}
