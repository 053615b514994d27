/*
 * Holds fixed identifiers for image formats, native formats and proof output, plus two
 * file-extension strings. Each value is a public static field that is built once, when its class
 * is first used, so code compares formats by Guid value equality with these fields.
 */
using System;
using System.Runtime.InteropServices;


namespace QUARORIO.CPTypes.ImageTypes
{
    /// <summary>
    /// IDs that stand for the possible image's types
    /// </summary>
    public static class ImageTypes
    {
        public static Guid ScitexCT = new Guid("cb962f24-8f99-4845-aa91-2c975ee8f92b");
        public static Guid Tiff_IT = new Guid("769ea85e-fbd4-49f4-931a-47a670253927");
        public static Guid PDF = new Guid("19463b3b-efba-414e-8e89-b2407c25781e");
        public static Guid Presstek = new Guid("d228ff2a-e0c2-4a1c-a821-621136ecf08c");
        public static Guid PostScript = new Guid("7e8b17e5-54e8-47ef-a1fb-66c60466f59c");
        public static Guid BarcoLen = new Guid("5c180e6a-68b7-4cd3-8555-a1abce885b1f");
        public static Guid Scitex_CT_LW = new Guid("3921fd52-6919-446b-bf7a-bb1c31d1cbb4");
        public static Guid Jpeg = new Guid("fc60a3ca-23ed-41be-ba52-bd264d61f6b4");
        public static Guid Tiff = new Guid("011bb6ed-4710-4b9e-90de-c635117ebd80");
        public static Guid Photoshop_EPS = new Guid("d81b58c9-43b3-417f-ba46-e47f83dbd03e");
		/// <summary>
		/// The hex digits here are upper case, unlike the other entries. Guid parsing ignores case,
		/// so this still equals the same value written in lower case.
		/// </summary>
		public static Guid Proof = new Guid("A02E8C7F-784C-40A2-A6A1-D9861D574111");

    }

    /// <summary>
    /// Both extensions include the leading dot, so they can be appended directly to a file name.
    /// </summary>
    public static class FileExtension
    {
        public static string XML = ".xml";
        public static string Proof = ".proof";
    }
    /// <summary>
    /// This class is not static and carries its own COM Guid attribute, but it exposes only static
    /// fields.
    /// </summary>
    [Guid("05078355-6F06-4524-A0EF-022C240A989A")]
    public class  NativeTypes
    {
        public static Guid Photoshop_DCS = new Guid("8540386e-847b-4010-9e05-9debb345bb6f");
        public static Guid Scitex_Brisque = new Guid("b1813bcf-7d26-4d47-87b2-d35839c41821");
        public static Guid RipServer_sep = new Guid("7371dd93-257c-4611-8cdd-e0b2e8e769e7");
    }
}
