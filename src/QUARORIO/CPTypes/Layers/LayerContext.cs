/*
 * Exposes the main and additional layer names as static read-only strings shared by all callers.
 */
namespace QUARORIO.CPTypes.Layers
{
    public class LayerContext
    {
        #region Fields
        public static readonly string MainLayerName = "MainLayer";
        public static readonly string AdditionalLayerName = "AdditionalLayer";
        #endregion Fields 
    }
}
