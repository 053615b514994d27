/*
 * Converts a Lab value to a screen color through the native Lab2RGB function in lab2rgb.dll; a
 * null Lab gives white.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MeasureBase
{
	internal class ConvertLab2RGB
	{
		[DllImport("lab2rgb.dll",EntryPoint="Lab2RGB")]
		private static extern int Lab2RGB(double L, double a, double b,out byte red,out byte green,out byte blue);


		public static System.Drawing.Color lab2rgb(Lab lab)
		{
			if(lab == null)
				return System.Drawing.Color.White;
			byte red,green,blue;
			try
			{
				int ret = Lab2RGB(lab.L,lab.a,lab.b,out red,out green,out blue);
			}
			catch(System.Exception e)
			{
				// A failed native call, such as a missing DLL, is shown to the user and then
				// rethrown to the caller.
				MessageBox.Show(e.Message,"Internal error");
				throw;
			}
			System.Drawing.Color c;
			c = System.Drawing.Color.FromArgb((int)red,(int)green,(int)blue);
			return c;
		}
	}
}
