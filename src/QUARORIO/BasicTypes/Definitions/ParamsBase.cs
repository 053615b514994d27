namespace QUARORIO.BasicTypes.Definitions
{
    /// <summary>
    /// A group of parameters (of a workflow, a strip …) that is stored as XML and can tell
    /// whether its values are valid.
    /// </summary>
    public abstract class ParamsBase
    {
        /// <summary>
        /// takes the values from the XML; false if it can't be read
        /// </summary>
        public abstract bool LoadFromXML(string strXML);

        /// <summary>
        /// writes the values as XML into strXML; false on failure
        /// </summary>
        public abstract bool SaveToXML(ref string strXML);

        /// <summary>
        /// true when all values are valid
        /// </summary>
        public abstract bool Validate();
    }
}
