using System;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnShared.Uitls
{
    #region Public Structures
	
    #region Structure Serializer

	/// <summary>
	/// Serialize a structure into a byte array
	/// </summary>
    public class StructureSerializer
    {
        #region Exported Methods


        /// <summary>
        /// Serialize a structure.
        /// </summary>
        /// <param name="command">the sctructure to serialize</param>
        /// <returns></returns>
        public static byte[] SerializeStructure(object command)
        {
            // The size comes from the marshalled layout of the runtime object, which can differ
            // from its managed size. The result holds exactly that many bytes.
            int rawSize = Marshal.SizeOf(command);

            byte[] rawDatas = new byte[rawSize];

            IntPtr buffer = Marshal.AllocHGlobal(rawSize);
            try
            {
                // The unmanaged buffer is freed in the finally block even if marshalling or
                // copying throws.
                Marshal.StructureToPtr(command, buffer, false);
                Marshal.Copy(buffer, rawDatas, 0, rawSize);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            return rawDatas;
        }
        #endregion
    }

    #endregion

	#endregion
}
