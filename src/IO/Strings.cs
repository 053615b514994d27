/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace IO
{
	public class Strings
	{
		public Strings()
		{
		}
	}
}
