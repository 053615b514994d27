/*
 * Splits a calibration set name into Name and Version. The separator is the one
 * OpenColorOutputCondition.GetName produces from two empty parts.
 */
using System;
using System.Linq;

namespace QUARORIO.CP.Dialogs
{
	public class OpenColorCaliSetFilterName
	{
		public readonly string Fullname;
		public readonly string Version;
		public readonly string Name;

		public OpenColorCaliSetFilterName(string name)
		{
			Fullname = name;
			try
			{
				var additionalSeparator = OpenColorOutputCondition.GetName(string.Empty,string.Empty);
				if (name.Contains(additionalSeparator))
				{
					// The split is at the last separator, so Name may itself contain the separator
					// while Version never does.
					Version = name.Substring(name.LastIndexOf(additionalSeparator) + additionalSeparator.Length);
					Name = name.Substring(0, name.LastIndexOf(additionalSeparator));
                    return;
				}
			}
			catch (Exception)
			{
			}
			// Reached when the separator is absent or an exception is thrown; both parts are then
			// empty while Fullname keeps the input.
			Version = string.Empty;
			Name = string.Empty;
		}

	}

}
