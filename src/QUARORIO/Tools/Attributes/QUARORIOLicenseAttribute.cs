/*
 * Marks a class with unsigned license numbers, copied into a private array at construction; null
 * or empty input leaves Licenses null rather than an empty array.
 */
using System;

namespace QUARORIO.Tools.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class QUARORIOLicenseAttribute : QUARORIOAttribute
    {
        private readonly UInt32[] _lics;
        public QUARORIOLicenseAttribute(params UInt32[] licenses)
        {
            if (licenses == null) 
				return;
            int count = licenses.Length;
            if (count <= 0)
                return;
            _lics = new UInt32[count];
            for (int i = 0; i < count; i++)
                _lics[i] = licenses[i];
        }

        public UInt32[] Licenses
        {
            get
            {
                return _lics;
            }
        }
    }
}
