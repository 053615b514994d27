/*
 * Engine selector values with explicit numbers, so reordering members keeps them.
 */
namespace cp_mxc
{
	public enum mxcEngines
	{
		eng16bit3D_default = 1,

		eng16bit3D_originalFast = 61441,

		eng16bit3D_original = 57345,

		eng16bit3D_favorPrecision = 40961,

		eng16bit3D_favorSpeed = 45057
	}
}
