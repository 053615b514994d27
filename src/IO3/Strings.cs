/*
 * Empty class whose type IO3Measure passes to its ResourceManager as the resource source.
 */
using System.Resources;

namespace IO3
{
	public class Strings
	{
		public Strings()
		{
		}
	}
}
