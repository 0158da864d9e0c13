/*
 * Defines the success flag and error message that a response object exposes.
 */
namespace Brivavan
{
	public interface IResponse
	{
		bool IsSuccessful{ get; }
		string ErrorMessage{ get; }
	}
}
