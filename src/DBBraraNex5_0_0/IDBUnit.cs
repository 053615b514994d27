namespace DBBraraNex5_0_0
{
    /// <summary>
    /// Interface of entity class DBUnit.
    /// </summary>
    public interface IDBUnit : IGetID
    {


        /// <summary>
        /// Display name of the measurement unit.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// strinng's length 
        /// </summary>
        string LengthSign { get; set; }


        /// <summary>
        /// coefficient's length 
        /// </summary>
        float LengthCoef { get; set; }

        /// <summary>
        /// strings' resolution 
        /// </summary>
        string ResolutionSign { get; set; }

        /// <summary>
        /// coefficient's resolution 
        /// </summary>
        float ResolutionCoef { get; set; }

        /// <summary>
        /// string's raster
        /// </summary>
        string RasterSign { get; set; }

        /// <summary>
        /// coefficient's raster
        /// </summary>
        float RasterCoef { get; set; }
    }
}
