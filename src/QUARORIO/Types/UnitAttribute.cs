/*
 * Attribute that carries one unit string, given to its constructor and readable or replaceable
 * through UnitString.
 */
using System;

namespace QUARORIO.Types
{
    public class UnitAttribute : Attribute
    {
        public string UnitString
        {
            get { return _UnitString; }
            set { _UnitString = value; }
        }
        private string _UnitString = string.Empty;

        public UnitAttribute(string unitString)
        {
            _UnitString = unitString;
        }
    }
}
