/*
 * Writes a trace line naming two intersecting job elements together with their layout rectangles.
 * Names come from the frame type. Image frames give the image name and page number, strip,
 * side-job and job-strip frames give the type name, and anything else gives an empty string.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.Types;
using System;
using System.Diagnostics;

namespace QUARORIO.CP.Validation
{
	internal class LayoutValidatorLogger
	{
		#region Internal methods

		public static void WriteIntersectionDebugInfo(IJobElement elem1, IJobElement elem2)
		{
			try
			{
				string el1Name = GetName(elem1);
				string el2Name = GetName(elem2);

				Trace.WriteLine(el1Name + " " + RectUtil.GetRectFromLayout(elem1).ToString() + " intersects with " + el2Name + " " + RectUtil.GetRectFromLayout(elem2).ToString());
			}
			catch (Exception ex)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", "ImageEnhancer", "WriteIntersectionDebugInfo", ex.Message));
			}
		}

		/// <summary>
		/// Gets the name of the element
		/// </summary>
		static string GetName(IJobElement elem)
		{
			string retVal = String.Empty;

			FrameType type = FrameUtil.GetFrameType(elem as IFrame);

			switch (type)
			{
				case FrameType.ImageFrame:
					retVal = FrameUtil.GetImageName(elem as IFrame);
					string pgn = FrameUtil.GetImagePageNo(elem as IFrame);
					// The page suffix is added only when a page number is present.
					if (!String.IsNullOrEmpty(pgn))
					{
						retVal = retVal + " page: " + pgn;
					}
					break;
				case FrameType.Strip:
				case FrameType.SideJob:
				case FrameType.JobStripFrame:
					retVal = type.ToString();
					break;
				case FrameType.Job:
				default:
					break;
			}
			return retVal;
		}
		#endregion
	}
}
