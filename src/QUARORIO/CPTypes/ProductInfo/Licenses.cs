/*
 * Gives each licence the program distinguishes a fixed unsigned number in one uint-backed
 * enumeration: licence groups at 1 to 9, version markers at 10 to 55, products and product options
 * mostly between 100 and 800, printer groups at 550 to 554, printers from 1000 to 7999, profile
 * and feature rights from 8000, converters and inputs from 9000, modules from 10000, languages
 * from 11000 and a mixed-case block from 20000. Every member has an explicit value, so moving a
 * line never changes a number, and many blocks are declared out of numeric order or interleave
 * with other blocks. Members preceded by a QUARORIOEnumGroupAttribute carry a group string such as
 * "Products" or "Printer4UP", and the rest carry none. Because the backing type is uint,
 * LCS_NO_LICENSE at 0xFFFFFFFF is a valid value, and converting it to int gives -1 in an unchecked
 * context. The Guid attribute gives the enum type a fixed GUID for COM interop instead of a
 * generated one.
 */
using System.Runtime.InteropServices;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes.ProductInfo
{
    /// <summary>
    /// Specifies the licenses used by ColorProof.
    /// </summary>
    [Guid("31F2D5A2-56E2-4cd8-B668-65C7E87542EF")]
    public enum Licenses : uint
    {
        /// <summary>
        /// There is no license defined yet.
        /// </summary>
        LCS_NO_LICENSE = 0xFFFFFFFF,

        // General
        LCS_GLOBAL = 0,
        /// <summary>
        /// LCS_GLOBAL above is 0, so it is the default of any uninitialised Licenses field or array
        /// element. An unset value therefore reads as the global entry, not as "no licence".
        /// LCS_NO_LICENSE must be assigned explicitly to mean none.
        /// </summary>
        LCS_GROUP_GLOBALS = 1,
        /// <summary>
        /// Values 1 to 9 identify groups of licences and sit directly below the first version
        /// value, 10. Each number is compared as is, so a new member needs a number no other member
        /// uses; renumbering changes what an existing number means.
        /// </summary>
        LCS_GROUP_PRODUCTS = 2,
        LCS_GROUP_VERSIONS = 3,
        /// <summary>
        /// The enum has no Flags attribute and its values are not powers of two, so members cannot
        /// be combined into a set with the | operator. For example, LCS_GROUP_PRINTERS_CATEGORY |
        /// LCS_GROUP_PRODUCTS is 4 | 2 = 6, which reads back as LCS_GROUP_PRINTERS and not as both
        /// groups.
        /// </summary>
        LCS_GROUP_PRINTERS_CATEGORY = 4,
        LCS_GROUP_PRINTERS_SPECIAL = 5,
        LCS_GROUP_PRINTERS = 6,
        /// <summary>
        /// No attribute string in this enum is named after options, modules or languages. The
        /// LCS_USEPROFILE_, LCS_EDITPROFILE_, language members and the LCS_MODULE_ members from
        /// 10000 carry no attribute, while some LCS_OPTION_ members, such as LCS_OPTION_FLEXOPROOF
        /// at 214, carry "Products".
        /// </summary>
        LCS_GROUP_OPTIONS = 7,
        LCS_GROUP_MODULES = 8,
        LCS_GROUP_LANGUAGES = 9,

        // Versions
        LCS_VERSION_004 = 10,
        /// <summary>
        /// Version values are handed out in the order the entries were added, not in release order.
        /// For example, LCS_VERSION_004_8 is 21 while LCS_VERSION_005_4 is 19, so comparing two
        /// version values with &lt; or &gt; does not compare releases.
        /// </summary>
        LCS_VERSION_004_1 = 11,
        /// <summary>
        /// The names skip minor numbers while the values stay consecutive: LCS_VERSION_004_1 is 11
        /// and the next member, LCS_VERSION_004_5, is 12. A version value therefore cannot be
        /// computed from the digits in its name.
        /// </summary>
        LCS_VERSION_004_5 = 12,
        LCS_VERSION_004_6 = 13,
        LCS_VERSION_004_7 = 14,
        /// <summary>
        /// The 005 line uses 15 to 19, then 22, 26, 27, 30, 31, 35, 37, 40, 43, 46, 51, 52 and 55.
        /// For example, the value after LCS_VERSION_005_4 (19) is 20, which belongs to
        /// LCS_VERSION_RIP_002_5, and the next 005 release, LCS_VERSION_005_5, is 22. The next
        /// release in a line can only be found by name.
        /// </summary>
        LCS_VERSION_005 = 15,
        LCS_VERSION_005_1 = 16,
        LCS_VERSION_005_2 = 17,
        LCS_VERSION_005_3 = 18,
        LCS_VERSION_005_4 = 19,
        /// <summary>
        /// Several product lines (the 004, 005, RIP, OC, PC and CS entries) share this one
        /// sequence, so the numbers 10 to 55 are not contiguous for any single line.
        /// </summary>
        LCS_VERSION_RIP_002_5 = 20,
        LCS_VERSION_004_8 = 21,
        LCS_VERSION_005_5 = 22,
        /// <summary>
        /// The OC entries are 23, 24, 33, 36, 39, 41, 47, 50 and 53. LCS_VERSION_OC_V2 at 24
        /// directly follows LCS_VERSION_OC_1_1, while LCS_VERSION_OC_V2_1 comes only at 33.
        /// </summary>
        LCS_VERSION_OC_1_1 = 23,
        LCS_VERSION_OC_V2 = 24,
        LCS_VERSION_004_9 = 25,
        LCS_VERSION_005_6 = 26,
        LCS_VERSION_005_7 = 27,
        LCS_VERSION_004_10 = 28,
        /// <summary>
        /// The RIP entries are 20, 29 and 34, and each is followed by an entry from a different
        /// line.
        /// </summary>
        LCS_VERSION_RIP_003 = 29,
        LCS_VERSION_005_8 = 30,
        LCS_VERSION_005_9 = 31,
        /// <summary>
        /// LCS_VERSION_004_11 at 32 is the last 004 entry. The 004 line uses 10 to 14, 21, 25, 28
        /// and 32.
        /// </summary>
        LCS_VERSION_004_11 = 32,
        LCS_VERSION_OC_V2_1 = 33,
        LCS_VERSION_RIP_004 = 34,
        LCS_VERSION_005_10 = 35,
        LCS_VERSION_OC_V2_2 = 36,
        LCS_VERSION_005_11 = 37,
        /// <summary>
        /// The CS_005 entries use 38, 42, 45, 48, 49 and 54. Only 48 and 49 are adjacent.
        /// </summary>
        LCS_VERSION_CS_005_1 = 38,
        LCS_VERSION_OC_V2_3 = 39,
        LCS_VERSION_005_12 = 40,
        LCS_VERSION_OC_V2_4 = 41,
        LCS_VERSION_CS_005_2 = 42,
        LCS_VERSION_005_13 = 43,
        /// <summary>
        /// LCS_VERSION_PC_V2_6 is the only PC version entry. Its value, 44, has no arithmetic link
        /// to any product value.
        /// </summary>
        LCS_VERSION_PC_V2_6 = 44,
        LCS_VERSION_CS_005_3 = 45,
        LCS_VERSION_005_14 = 46,
        LCS_VERSION_OC_V3_0 = 47,
        LCS_VERSION_CS_005_4 = 48,
        LCS_VERSION_CS_005_5 = 49,
        LCS_VERSION_OC_V3_1 = 50,
        LCS_VERSION_005_15 = 51,
        LCS_VERSION_005_16 = 52,
        LCS_VERSION_OC_V3_2 = 53,
        LCS_VERSION_CS_005_6 = 54,
        /// <summary>
        /// Values 10 to 55 are all used, and only by version members, so a range test of value
        /// &gt;= 10 and value &lt;= 55 matches every version member and nothing else. Because of
        /// the interleaving, no numeric range selects a single product line.
        /// </summary>
        LCS_VERSION_005_17 = 55,

        /// <summary>
        /// This is a literal 52, the same value as LCS_VERSION_005_16, not a reference to it.
        /// Adding a version leaves it unchanged. Because the two names share a value, Enum.ToString
        /// on 52 may return either name, and a switch cannot have case labels for both.
        /// </summary>
        LCS_VERSION_LAST = 52,
        /// <summary>
        /// This is a literal 55, the same value as LCS_VERSION_005_17, the highest version value
        /// defined. A new version at 56 does not move it unless this number is edited too.
        /// Converting 55 back to a name may yield either member.
        /// </summary>
        LCS_VERSION_CURRENT = 55,

        // Programs
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPOOF = 100,
        /// <summary>
        /// Each QUARORIOEnumGroupAttribute applies only to the member directly below it, which is
        /// why it is repeated before every entry. A member added without one carries no group name.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPOOF_CHINESE = 101,
        /// <summary>
        /// The product values from 100 to 170 leave gaps, such as 102 to 104 and 107 to 109, that
        /// belong to no member. Casting such a number to Licenses gives an unnamed value:
        /// Enum.IsDefined returns false for it, and ToString returns the digits. Each CHINESE entry
        /// here sits one above its base, 100/101 and 105/106.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPOOF_EXPRESS = 105,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPOOF_EXPRESS_CHINESE = 106,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_DOTPROOF_MODULE = 110,
        /// <summary>
        /// Group membership follows the attribute, not the name prefix. This LCS_MODULE_ member is
        /// tagged "Products", while the LCS_MODULE_ block from 10000 on carries no attribute at
        /// all.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_MODULE_CP_LIGHT_MODULE = 111,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FILEOUT_MODULE = 115,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF = 120,
        /// <summary>
        /// LCS_PRODUCT_INKOPTIMIZER at 130 has no version suffix. The versioned entries are spread
        /// out: _48 is 294, _49 334, _410 362, _411 612, _50 371, _51 648, _52 667 and _RENTAL 721,
        /// so their values do not rise with the version.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER = 130,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_CAMFLOW_PHOTOPROOF = 140,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_CAMFLOW_OPTI = 150,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_CAMFLOW_SEP = 151,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_SEP_ADD_ON = 155,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_PRO_ADD_ON = 156,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_PRO = 157,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_TETENAL_PHOTOPROOF = 160,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FUJI_COLORMANAGER = 170,

        // ProofControl
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROOFCONTROL = 400,
        /// <summary>
        /// The LCS_PRODUCT_PROOFCONTROL_ values share the 4xx hundred with unrelated members:
        /// LCS_PRODUCT_REMOTEPRINTER at 430, the LCS_PRODUCT_PROFILEEDITOR_CS entries at 435 to
        /// 441, the LCS_OPTION_COLORSERVER_50_ entries at 465 to 468 and the
        /// LCS_PRODUCT_COLORCONVERSION entries at 491 to 496. The hundreds digit does not identify
        /// a product line.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROOFCONTROL_V1_5 = 401,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROOFCONTROL_V2 = 402,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROOFCONTROL_V2_1 = 403,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROOFCONTROL_V2_2 = 404,
        /// <summary>
        /// LCS_PRODUCT_PROOFCONTROL_ADDON at 405 and LCS_MODULE_PROOFCONTROL_ADDON at 10905 are two
        /// different values. A comparison against one never matches the other.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROOFCONTROL_ADDON = 405,
        /// <summary>
        /// 406 and 410 are not used in the ProofControl run from 400 to 412, so the values are not
        /// consecutive.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROOFCONTROL_ADDON_V3 = 407,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROOFCONTROL_V2_3 = 408,
        /// <summary>
        /// The V2 releases run from 402 to 404 and resume at 408, after the two ADDON entries at
        /// 405 and 407. For example, V2_2 is 404 but V2_3 is 408, and V2_5 is 411 because 410 is
        /// skipped.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROOFCONTROL_V2_4 = 409,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROOFCONTROL_V2_5 = 411,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROOFCONTROL_V2_6 = 412,

        // OpenColor
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_BASIC = 470,
        /// <summary>
        /// LCS_PRODUCT_OPENCOLOR_BASIC and _PLUS share consecutive values in each release, with
        /// BASIC on the lower number: 470/471, 472/473, 481/482, 618/619, 632/633, 650/651 and
        /// 663/664.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_PLUS = 471,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_BASIC_1_1 = 472,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_PLUS_1_1 = 473,
        /// <summary>
        /// The jump from 473 to 481 leaves 474 to 480. Of these, 475 to 480 are
        /// LCS_OPTION_OPENCOLOR_ entries declared near the end of the enum, and 474 belongs to no
        /// member.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_BASIC_2 = 481,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_PLUS_2 = 482,
        /// <summary>
        /// OpenColor 2.1 uses 618 and 619, which sit inside the ColorServer 4.11 run (610 to 617).
        /// The numeric range therefore does not tell which product family a value belongs to.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_BASIC_2_1 = 618,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_PLUS_2_1 = 619,
        /// <summary>
        /// 621 sits between the 2_1 pair at 618 and 619 and the LCS_PRODUCT_COLORPROOF_0510_ block
        /// that starts at 622. 620 belongs to no member.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_E80600_OPTION = 621,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_BASIC_2_2 = 632,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_PLUS_2_2 = 633,
        /// <summary>
        /// These two options at 634 and 635 have similarly named members LCS_OC_DEVPARTNER (8244)
        /// and LCS_CS_DEVPARTNER (8245) in the 82xx block. Those are separate values and carry no
        /// "Products" attribute.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_OPENCOLOR_DEVPARTNER = 634,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_COLORSERVER_DEVPARTNER = 635,
        /// <summary>
        /// This value is 800, well outside the 6xx numbers of the OpenColor entries around it. It
        /// is the only Products member at or above 800.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_OPENCOLOR_CXF_EXPORT = 800,

        /// <summary>
        /// This member is declared after the 800 entry but has the smaller value 650. Declaration
        /// order is not numeric order, so listing members via Enum.GetValues yields a different
        /// sequence than this file shows.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_BASIC_2_3 = 650,

        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_PLUS_2_3 = 651,
        /// <summary>
        /// The _SEPONLY entries exist only for 2_3 and 2_4, at 662 and 665. 662 directly follows
        /// 661, where the LCS_PRODUCT_COLORPROOF_0512_ and LCS_PRODUCT_FLEXOPROOF_0512_ block ends.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_SEPONLY_2_3 = 662,
        /// <summary>
        /// The 2_4 entries resume at 663 to 665 because 652 to 662 are taken, mostly by the 0512
        /// block. The 2_3 release thus uses 650, 651 and 662.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_BASIC_2_4 = 663,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_PLUS_2_4 = 664,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_SEPONLY_2_4 = 665,
        /// <summary>
        /// From 666 to 689, values alternate between families: 666 to 673 are COLORSERVER,
        /// INKOPTIMIZER and LCS_OPTION_CS_ entries, 674 to 676 LCS_MODULE_CS_ entries, 677 to 683
        /// OPENCOLOR entries, 684 to 686 LCS_PRODUCT_COLORSERVER_RENT_ entries and 687 to 689
        /// OPENCOLOR rent entries.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_OPENCOLOR_DIGITALDATA = 677,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_CONVENTIONAL_CONV_2_4 = 678,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_DIGITAL_CONV_2_4 = 679,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_MULTICOLOR_CONV_2_4 = 680,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_OPENCOLOR_EXPORT_TARGETVALS = 681,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_OPENCOLOR_MEASURECOLOR_BUNDLE = 682,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_PROFILER_2_4 = 683,
        /// <summary>
        /// The rent entries at 687 to 689 follow the _2_4 entries at 678 to 680 in the same order
        /// (conventional, digital, multicolor), each 9 higher, for example 678 + 9 = 687. The
        /// offset is not a rule: LCS_PRODUCT_OPENCOLOR_HYBRID_CONV_RENT at 703 is only one above
        /// its _2_4 entry at 702.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_CONVENTIONAL_CONV_RENT = 687,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_DIGITAL_CONV_RENT = 688,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_MULTICOLOR_CONV_RENT = 689,
        /// <summary>
        /// 702 and 703 come after LCS_PRODUCT_COLORSERVER_52_HYBRID (700) and
        /// LCS_PRODUCT_COLORSERVER_RENT_HYBRID (701), so 700 to 703 are the hybrid values of two
        /// families.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_HYBRID_CONV_2_4 = 702,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_HYBRID_CONV_RENT = 703,
        /// <summary>
        /// The name is used as it stands. LCS_OC_HP_PAGEWIDE at 8261 is a separate member with its
        /// own value.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTIOM_HP_PAGEWIDE = 704,
        /// <summary>
        /// 723 and 724 complete a gap-free run from 710 to 724 in which every name contains RENTAL:
        /// the COLORPROOF and FLEXOPROOF rental block, then LCS_PRODUCT_COLORSERVER_RENTAL and the
        /// two INKOPTIMIZER_RENTAL entries at 720 to 722. Members spelled _RENT instead sit at 684
        /// to 689, 701 and 703.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_PLUS_RENTAL = 723,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_OPENCOLOR_PROFILER_RENTAL = 724,

        // ColorProof
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_o5_BASIC = 200,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_o5_SE = 201,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_o5 = 202,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_DOTPROOF_MODULE_05 = 210,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_DOTPROOF_MODULE_05_XG = 211,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_05 = 220,
        /// <summary>
        /// The 0.51 editions (206 to 208) fall between the 0.5 editions (200 to 202) and the 0.5
        /// DotProof modules (210, 211), although they are declared after FlexoProof 220.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_o51_BASIC = 206,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_o51_SE = 207,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_o51 = 208,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_DOTPROOF_MODULE_051 = 212,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_DOTPROOF_MODULE_051_XG = 213,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_FLEXOPROOF = 214,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_FLEXOPROOF_XG = 215,
        /// <summary>
        /// From 210 to 217 and at 240 and 241, each base entry has an _XG twin one value higher:
        /// DOTPROOF_MODULE_05 210/211, DOTPROOF_MODULE_051 212/213, OPTION_FLEXOPROOF 214/215,
        /// DOTPROOF_REMOTE 216/217 and FLEXOPROOF_REMOTE 240/241.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_DOTPROOF_REMOTE = 216,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_DOTPROOF_XG_REMOTE = 217,
        /// <summary>
        /// The FlexoProof remote options are 240 and 241, not 218 and 219 next to the DotProof
        /// remote options. Related options do not share a numeric pattern.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_FLEXOPROOF_REMOTE = 240,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_FLEXOPROOF_XG_REMOTE = 241,
        /// <summary>
        /// LCS_PRODUCT_FLEXOPROOF_051 at 221 is declared after the remote options at 240 and 241,
        /// but its value is next to LCS_PRODUCT_FLEXOPROOF_05 at 220.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_051 = 221,
        /// <summary>
        /// From 052 on, each release block lists the same editions in the same order, each one
        /// value higher than the last: BASIC, SE, the plain name, FLEXOPROOF, BASIC_CHINESE,
        /// SE_CHINESE, CHINESE and FLEXOPROOF_SE. For example, 052 runs from 260 to 267 and 053
        /// from 270 to 277.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_052_BASIC = 260,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_052_SE = 261,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_052 = 262,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_052 = 263,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_052_BASIC_CHINESE = 264,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_052_SE_CHINESE = 265,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_052_CHINESE = 266,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_052_SE = 267,
        /// <summary>
        /// Measured from each block's own BASIC value, BASIC to CHINESE sit at offsets 0 to 6 in
        /// every block from 052 to 0513, so FLEXOPROOF is at offset 3 (280 + 3 = 283 for
        /// FLEXOPROOF_054). Later editions do not keep a fixed offset: FLEXOPROOF_SE is at offset 7
        /// up to 057 but at 8 in 058 (373 + 8 = 381).
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_053_BASIC = 270,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_053_SE = 271,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_053 = 272,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_053 = 273,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_053_BASIC_CHINESE = 274,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_053_SE_CHINESE = 275,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_053_CHINESE = 276,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_053_SE = 277,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_054_BASIC = 280,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_054_SE = 281,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_054 = 282,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_054 = 283,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_054_BASIC_CHINESE = 284,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_054_SE_CHINESE = 285,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_054_CHINESE = 286,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_054_SE = 287,
        /// <summary>
        /// The 48 and 49 sets share a layout. Product, digital, InkOptimizer, offset and the two
        /// LCS_OPTION_INKOPTIMIZER_ entries sit at offsets 0, 1, 4, 5, 7 and 8 from the base: 290,
        /// 291, 294, 295, 297, 298 and 330, 331, 334, 335, 337, 338. The 410 set breaks this and
        /// uses 360 to 365 with no gaps.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_48 = 290,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_48_DIGITAL = 291,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_48 = 294,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_48_OFFSET = 295,
        /// <summary>
        /// LCS_PRODUCT_COLORMASTER20 at 299 has similarly named members
        /// LCS_USEPROFILE_COLORMASTER20 (8060) and LCS_EDITPROFILE_COLORMASTER20 (8160). They are
        /// three separate values with no attribute linking them.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORMASTER20 = 299,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PANTONE_LIVE = 305,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_ESKO_DB = 306,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_055_BASIC = 310,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_055_SE = 311,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_055 = 312,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_055 = 313,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_055_BASIC_CHINESE = 314,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_055_SE_CHINESE = 315,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_055_CHINESE = 316,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_055_SE = 317,
        /// <summary>
        /// REMOTEONLY editions start with 055, which has three (318 to 320). 056 also has three
        /// (329, 339, 340), 057 two (349, 366), 058 two (382, 383), and each block from 059 on, the
        /// rental block included, has two adjacent ones, COLORPROOF before FLEXOPROOF.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_055_REMOTEONLY = 318,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_055_REMOTEONLY = 319,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_055_BASIC_CHINESE_REMOTEONLY = 320,
        /// <summary>
        /// The 056 block starts at 321, directly after 055's last value 320, not on a multiple of
        /// ten as 052 to 054 do.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_056_BASIC = 321,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_056_SE = 322,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_056 = 323,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_056 = 324,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_056_BASIC_CHINESE = 325,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_056_SE_CHINESE = 326,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_056_CHINESE = 327,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_056_SE = 328,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_056_REMOTEONLY = 329,
        /// <summary>
        /// FlexoProof 056 REMOTEONLY is 339, not 330, because 330 to 338 are ColorServer 4.9
        /// values. A new release block must check every member for free numbers, not just its
        /// neighbours.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_056_REMOTEONLY = 339,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_056_BASIC_CHINESE_REMOTEONLY = 340,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_057_BASIC = 341,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_057_SE = 342,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_057 = 343,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_057 = 344,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_057_BASIC_CHINESE = 345,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_057_SE_CHINESE = 346,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_057_CHINESE = 347,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_057_SE = 348,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_057_REMOTEONLY = 349,
        /// <summary>
        /// FlexoProof 057 REMOTEONLY jumps to 366 because 350 to 365 are taken by other entries,
        /// including the ColorServer 4.10 values at 360 to 365.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_057_REMOTEONLY = 366,
        /// <summary>
        /// The 058 block starts at 373 because 370 to 372 are LCS_PRODUCT_COLORSERVER_50 and its
        /// two INKOPTIMIZER_50 entries, which are declared further down.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_058_BASIC = 373,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_058_SE = 374,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_058 = 375,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_058 = 376,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_058_BASIC_CHINESE = 377,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_058_SE_CHINESE = 378,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_058_CHINESE = 379,
        /// <summary>
        /// FlexoProof 058 SE is 381, so 380 is left unused within the 058 block, which otherwise
        /// runs from 373 to 383.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_058_SE = 381,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_058_REMOTEONLY = 382,
        /// <summary>
        /// 383 is the last 3xx COLORPROOF or FLEXOPROOF value. 384 and 386 to 388 are ColorServer
        /// 50 options and LCS_PRODUCT_PROFILEEDITOR_CS50, and 385 belongs to no member.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_058_REMOTEONLY = 383,
        /// <summary>
        /// From 059 on, ColorProof blocks move to the 6xx range. 059 takes exactly 600 to 609, one
        /// number per edition in the fixed order.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_059_BASIC = 600,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_059_SE = 601,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_059 = 602,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_059 = 603,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_059_BASIC_CHINESE = 604,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_059_SE_CHINESE = 605,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_059_CHINESE = 606,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_059_SE = 607,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_059_REMOTEONLY = 608,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_059_REMOTEONLY = 609,
        /// <summary>
        /// After 059 at 600 to 609, the later blocks start at 622, 636, 652 and 690. The numbers in
        /// between hold LCS_PRODUCT_COLORSERVER_, LCS_PRODUCT_INKOPTIMIZER_, LCS_PRODUCT_OPENCOLOR_
        /// and option entries declared elsewhere, while 620 and 646 belong to no member.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0510_BASIC = 622,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0510_SE = 623,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0510 = 624,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_0510 = 625,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0510_BASIC_CHINESE = 626,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0510_SE_CHINESE = 627,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0510_CHINESE = 628,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_0510_SE = 629,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0510_REMOTEONLY = 630,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_0510_REMOTEONLY = 631,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0511_BASIC = 636,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0511_SE = 637,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0511 = 638,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_0511 = 639,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0511_BASIC_CHINESE = 640,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0511_SE_CHINESE = 641,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0511_CHINESE = 642,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_0511_SE = 643,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0511_REMOTEONLY = 644,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_0511_REMOTEONLY = 645,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0512_BASIC = 652,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0512_SE = 653,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0512 = 654,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_0512 = 655,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0512_BASIC_CHINESE = 656,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0512_SE_CHINESE = 657,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0512_CHINESE = 658,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_0512_SE = 659,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0512_REMOTEONLY = 660,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_0512_REMOTEONLY = 661,
        /// <summary>
        /// 0513 at 690 to 699 is the last block with a release number in its names. The rental
        /// block at 710 to 719 repeats the same ten-edition order.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0513_BASIC = 690,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0513_SE = 691,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0513 = 692,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_0513 = 693,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0513_BASIC_CHINESE = 694,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0513_SE_CHINESE = 695,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0513_CHINESE = 696,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_0513_SE = 697,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_0513_REMOTEONLY = 698,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_0513_REMOTEONLY = 699,
        /// <summary>
        /// The rental block follows the same ten-entry order, at 710 to 719.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_RENTAL_BASIC = 710,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_RENTAL_SE = 711,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_RENTAL = 712,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_RENTAL = 713,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_RENTAL_BASIC_CHINESE = 714,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_RENTAL_SE_CHINESE = 715,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_RENTAL_CHINESE = 716,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_RENTAL_SE = 717,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORPROOF_RENTAL_REMOTEONLY = 718,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_FLEXOPROOF_RENTAL_REMOTEONLY = 719,
        
        // ColorServer
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_49 = 330,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_49_DIGITAL = 331,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_49 = 334,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_49_OFFSET = 335,
        /// <summary>
        /// The 410 set uses 360 to 365 consecutively for products and options. It then adds _LIGHT
        /// and _OBA_EDITION at 367 and 368, on either side of nothing but
        /// LCS_PRODUCT_FLEXOPROOF_057_REMOTEONLY at 366.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_410 = 360,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_410_DIGITAL = 361,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_410 = 362,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_410_OFFSET = 363,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_410_LIGHT = 367,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_410_OBA_EDITION = 368,
        /// <summary>
        /// The 411 set keeps the 410 order for its first four entries (610 to 613), places its two
        /// LCS_OPTION_INKOPTIMIZER_411 entries inside the block at 614 and 615, and ends with
        /// _LIGHT and _OBA_EDITION at 616 and 617.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_411 = 610,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_411_DIGITAL = 611,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_411 = 612,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_411_OFFSET = 613,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_INKOPTIMIZER_411 = 614,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_INKOPTIMIZER_411_OFFSET = 615,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_411_LIGHT = 616,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_411_OBA_EDITION = 617,
        /// <summary>
        /// The 50 set has no _DIGITAL entry. Its products take 370 to 372 and its options 384, 386
        /// and 387, and 385 between them belongs to no member.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_50 = 370,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_50 = 371,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_50_OFFSET = 372,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_INKOPTIMIZER_50 = 384,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_INKOPTIMIZER_50_OFFSET = 386,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_CS_WORKER_PACKAGE_50 = 387,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROFILEEDITOR_CS50 = 388,
        /// <summary>
        /// The 51 set has only three entries, 647 to 649, directly before the 2_3 pair at 650 and
        /// 651.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_51 = 647,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_51 = 648,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_51_OFFSET = 649,
        /// <summary>
        /// The 52 set spreads over 666 to 671 and then 700 for LCS_PRODUCT_COLORSERVER_52_HYBRID,
        /// separated from the rest by the entries at 672 to 699.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_52 = 666,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_52 = 667,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_52_OFFSET = 668,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_52_CONVENTIONAL = 669,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_52_DIGITAL = 670,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_52_MULTICOLOR = 671,
        /// <summary>
        /// LCS_OPTION_CS_OC_SMP_CMYK (672) and _MULTICOLOR (673) have similarly named module
        /// members LCS_MODULE_COLORSERVER_OC_SMP_CMYK (10806) and _OC_SMP_MC (10807). The option
        /// and module values have no fixed offset between them.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_CS_OC_SMP_CMYK = 672,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_CS_OC_SMP_MULTICOLOR = 673,
        /// <summary>
        /// Tagged "Products" despite the LCS_MODULE_ prefix, like LCS_MODULE_CP_LIGHT_MODULE. The
        /// attribute, not the prefix, decides the group.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_MODULE_CS_BASE = 674,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_MODULE_CS_CONVENTIONAL_CONV = 675,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_MODULE_CS_MULTICOLOR_CONV = 676,
        /// <summary>
        /// The rent entries at 684 to 686 use the order conventional, digital, multicolor, the same
        /// order as LCS_PRODUCT_COLORSERVER_52_CONVENTIONAL to _MULTICOLOR at 669 to 671, each
        /// exactly 15 higher (669 + 15 = 684). The hybrid pair does not follow this: _52_HYBRID is
        /// 700 and _RENT_HYBRID is 701.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_RENT_CONVENTIONAL = 684,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_RENT_DIGITAL = 685,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_RENT_MULTICOLOR = 686,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_52_HYBRID = 700,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_RENT_HYBRID = 701,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORSERVER_RENTAL = 720,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_RENTAL = 721,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_INKOPTIMIZER_RENTAL_OFFSET = 722,
        /// <summary>
        /// The ColorServer 5.0 options use 465 to 468, in the 4xx range shared with ProofControl
        /// and OpenColor, not the 3xx or 6xx numbers of the other ColorServer entries.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_COLORSERVER_50_API = 465,
        /// <summary>
        /// These options have similarly named module members: LCS_MODULE_COLORSERVER_API (10801),
        /// LCS_MODULE_COLORSERVER_XMLJOBTICKET (10803) and LCS_MODULE_COLORSERVER_SMARTPROFILER
        /// (10805). Option and module are independent numbers, and only the options carry
        /// "Products".
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_COLORSERVER_50_XMLJOBTICKET = 466,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_SMARTPROFILER = 467,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_COLORSERVER_50_WF_INTEGRATION = 468,
        /// <summary>
        /// The profile editor values 435, 437, 438, 439 and 441 skip 436 and 440, so the numbers
        /// cannot be derived from the ColorServer version.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_REMOTEPRINTER = 430,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROFILEEDITOR_CS47 = 435,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROFILEEDITOR_CS48 = 437,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROFILEEDITOR_CS49 = 438,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROFILEEDITOR_CS410 = 439,
        /// <summary>
        /// LCS_PRODUCT_PROFILEEDITOR_CS50 is declared with the 50 set at 388, far from this run of
        /// 435 to 441.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROFILEEDITOR_CS411 = 441,

        // ColorConversion
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORCONVERSION = 491,
        /// <summary>
        /// 491 to 496 form one contiguous run in which product and option entries alternate: 491 is
        /// a product, 492 and 493 are options, and 494 to 496 are products again. Only the
        /// LCS_PRODUCT_ or LCS_OPTION_ prefix tells them apart, since all six carry "Products".
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_COLORCONVERSION_CUSTOMPROFILES = 492,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_OPTION_COLORCONVERSION_INKOPTI = 493,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORCONVERSION_PRO = 494,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_COLORCONVERSION_REAL_PRO = 495,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROFILEEDITOR_PLUGIN = 496,

        // QUARORIO_ColorProof
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_QUARORIO_COLORPOOF = 750,
        /// <summary>
        /// LCS_PRODUCT_QUARORIO_COLORPOOF and its _REMOTE entry at 750 and 751 are distinct from
        /// LCS_PRODUCT_COLORPOOF at 100. 752 to 759 belong to no member before
        /// LCS_PRODUCT_PROFILE_EDITOR_COLORPROOF at 760.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_QUARORIO_COLORPOOF_REMOTE = 751,
        [QUARORIOEnumGroupAttribute("Products")]
        LCS_PRODUCT_PROFILE_EDITOR_COLORPROOF = 760,

        // Printergroup
        [QUARORIOEnumGroupAttribute("PrinterGroups")]
        LCS_PRINTERGROUP_2UP = 550,
        /// <summary>
        /// The printer-group values 550 to 554 lie between the product numbers and the printer
        /// numbers that start at 1000, so they never coincide with either.
        /// </summary>
        [QUARORIOEnumGroupAttribute("PrinterGroups")]
        LCS_PRINTERGROUP_4UP = 551,
        /// <summary>
        /// The name parts 2UP, 4UP, 8UP, VLF and LASER also appear in the attribute strings
        /// "Printer2UP", "Printer4UP", "Printer8UP", "PrinterVLF" and "PrinterLaser" on printer
        /// members. The five group members themselves are tagged "PrinterGroups".
        /// </summary>
        [QUARORIOEnumGroupAttribute("PrinterGroups")]
        LCS_PRINTERGROUP_8UP = 552,
        [QUARORIOEnumGroupAttribute("PrinterGroups")]
        LCS_PRINTERGROUP_VLF = 553,
        [QUARORIOEnumGroupAttribute("PrinterGroups")]
        LCS_PRINTERGROUP_LASER = 554,

        // Epson
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_EPSON4000 = 1501,
        /// <summary>
        /// The first entries of this run step unevenly (1501, 1506, 1509, 1512), while 1502 to
        /// 1505, 1507, 1508, 1510 and 1511 belong to no member. From 1512 to 1547 every value is
        /// used once the three entries declared at the end of the run are counted.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON7600 = 1506,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON9600 = 1509,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON10600 = 1512,
        /// <summary>
        /// From here the entries mostly come in triples tagged "Printer2UP", "Printer4UP" and
        /// "Printer8UP" in that order: 4800/7800/9800 at 1513 to 1515, 4400/7400/9400 at 1516 to
        /// 1518, 4880/7880/9880 at 1519 to 1521, 4450/7450/9450 at 1523 to 1525 and 4900/7890/9890
        /// at 1529 to 1531. Each member still needs its own attribute line.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_EPSON4800 = 1513,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON7800 = 1514,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON9800 = 1515,
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_EPSON4400 = 1516,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON7400 = 1517,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON9400 = 1518,
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_EPSON4880 = 1519,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON7880 = 1520,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON9880 = 1521,
        /// <summary>
        /// LCS_PRINTER_EPSON11880 at 1522 interrupts the triples. It is one of four
        /// LCS_PRINTER_EPSON members tagged "PrinterVLF", along with _P20000, _S80600 and _S9100.
        /// </summary>
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_EPSON11880 = 1522,
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_EPSON4450 = 1523,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON7450 = 1524,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON9450 = 1525,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON7900 = 1526,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON9900 = 1527,
        /// <summary>
        /// No group attribute precedes this member. The attribute on the line before
        /// LCS_PRINTER_EPSON9900 applies to that member only.
        /// </summary>
        LCS_PRINTER_EPSONWT7900 = 1528,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON_P7000 = 1532,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON_P9000 = 1533,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON_P6000 = 1534,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON_P8000 = 1535,
        /// <summary>
        /// Each _LLK variant carries the same tag as its base model: P7000 and P7000_LLK are both
        /// "Printer4UP", P9000 and P9000_LLK both "Printer8UP", and P5000 and P5000_LLK both
        /// "Printer2UP".
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON_P7000_LLK = 1536,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON_P9000_LLK = 1537,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON_P10000 = 1538,
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_EPSON_P20000 = 1539,
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_EPSON_P5000 = 1540,
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_EPSON_P5000_LLK = 1541,
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_EPSON_S80600 = 1542,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON_P7500 = 1543,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON_P9500 = 1544,
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_EPSON_S9100 = 1545,
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_EPSON_P5300 = 1546,
        /// <summary>
        /// LCS_PRINTER_EPSON_P20500 is tagged "Printer8UP", while LCS_PRINTER_EPSON_P20000 at 1539
        /// is tagged "PrinterVLF". Tags are set member by member and do not follow the model
        /// number.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON_P20500 = 1547,
        /// <summary>
        /// These three Epson entries (1529 to 1531) are declared after 1547 but fill the gap
        /// between 1528 and 1532. The Epson values 1501 to 1547 are therefore not in declaration
        /// order.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_EPSON4900 = 1529,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON7890 = 1530,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON9890 = 1531,

        // HP
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_HP1050 = 2504,
        /// <summary>
        /// In this run every _42 member is "Printer8UP" and every _60 member is "PrinterVLF"
        /// (HP5000, HP5500, HPZ6100, HPL25500, HPZ6200), except LCS_PRINTER_HPZ6200_42, which has
        /// no tag.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_HP5000_42 = 2505,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_HP5500_42 = 2506,
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_HP5000_60 = 2507,
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_HP5500_60 = 2508,
        /// <summary>
        /// 2509 belongs to no member, so the LCS_PRINTER_HP values in this run are 2504 to 2508 and
        /// 2510 to 2524.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_HP130 = 2510,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_HP4000 = 2511,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_HPZ2100_44 = 2512,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_HPZ3100_44 = 2513,
        /// <summary>
        /// In this run and for the Z9 entries, every _24 member is "Printer4UP" and every _44
        /// member is "Printer8UP": Z2100, Z3100, Z3200 and Z9.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_HPZ2100_24 = 2514,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_HPZ3100_24 = 2515,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_HPZ6100_42 = 2516,
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_HPZ6100_60 = 2517,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_HPZ3200_24 = 2518,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_HPZ3200_44 = 2519,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_HPL25500_42 = 2520,
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_HPL25500_60 = 2521,
        /// <summary>
        /// No group attribute precedes this member, while its 60-inch counterpart below carries
        /// "PrinterVLF".
        /// </summary>
        LCS_PRINTER_HPZ6200_42 = 2522,
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_HPZ6200_60 = 2523,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_HPZ5200 = 2524,
        /// <summary>
        /// The HP Z9 entries use 3618 and 3619, inside the 36xx numbers otherwise held by Roland
        /// entries, which jump from 3615 to 3620 around them. The range does not identify the
        /// manufacturer.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_HPZ9_24 = 3618,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_HPZ9_44 = 3619,

        // PrinterVLF
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_ROLAND_FJx00 = 3600,
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_ROLAND_FJx40 = 3601,
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_ROLAND_VERSAUV_LEC330 = 3602,
        /// <summary>
        /// From this member down to LCS_PRINTER_MUTOH_VJ_628MP, no entry carries a group attribute.
        /// Only the three Roland entries above are tagged "PrinterVLF".
        /// </summary>
        LCS_PRINTER_ROLAND_VERSAUV_LEC540 = 3603,
        LCS_PRINTER_ROLAND_VERSAUV_VS420 = 3604,
        LCS_PRINTER_ROLAND_VERSAUV_VS540 = 3605,
        LCS_PRINTER_ROLAND_VERSAUV_VS300 = 3606,
        LCS_PRINTER_ROLAND_VERSAUV_VS640 = 3607,
        LCS_PRINTER_ROLAND_VERSAUV_LEJ640 = 3608,
        LCS_PRINTER_ROLAND_VS540i = 3609,
        LCS_PRINTER_ROLAND_VS300i = 3610,
        LCS_PRINTER_ROLAND_VS640i = 3611,
        /// <summary>
        /// LCS_PRINTER_PROOFJET_F780 at 3612 lies inside the 3600 to 3628 run without the ROLAND
        /// part in its name.
        /// </summary>
        LCS_PRINTER_PROOFJET_F780 = 3612,
        LCS_PRINTER_ROLAND_LEC2_300 = 3613,
        LCS_PRINTER_ROLAND_LEC2_330 = 3614,
        LCS_PRINTER_ROLAND_LEC2_640 = 3615,
        /// <summary>
        /// 3616 and 3617 belong to no member.
        /// </summary>
        LCS_PRINTER_ROLAND_CO_300 = 3620,
        LCS_PRINTER_ROLAND_CO_640 = 3621,
        LCS_PRINTER_ROLAND_VG3_540 = 3622,
        LCS_PRINTER_ROLAND_VG3_640 = 3623,
        LCS_PRINTER_ROLAND_LG_300 = 3624,
        LCS_PRINTER_ROLAND_LG_540 = 3625,
        LCS_PRINTER_ROLAND_LG_640 = 3626,
        LCS_PRINTER_ROLAND_MO_180 = 3627,
        LCS_PRINTER_ROLAND_MO_240 = 3628,
        /// <summary>
        /// 3750 lies between the LCS_PRINTER_MIMAKI_JV33 and _UJF706 entries at 3700 to 3703 and
        /// the laser entries at 3800.
        /// </summary>
        LCS_PRINTER_MUTOH_VJ_628MP = 3750,

        // PrinterLaser
        [QUARORIOEnumGroupAttribute("PrinterLaser")]
        LCS_PRINTER_OKI_C9500 = 3800,
        /// <summary>
        /// Three members carry "PrinterLaser": LCS_PRINTER_OKI_C9500, LCS_PRINTER_OKI_C9600 and
        /// LCS_PRINTER_EPSONALC8600 at 1200.
        /// </summary>
        [QUARORIOEnumGroupAttribute("PrinterLaser")]
        LCS_PRINTER_OKI_C9600 = 3801,

        // Printer4UP
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANONW6400 = 4505,
        // Printer8UP
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_CANONW8400 = 4506,
        // Canon iPF
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANON_IPF6300 = 4507,
        /// <summary>
        /// Every LCS_PRINTER_CANON_IPF6 member is tagged "Printer4UP" and every IPF8 member
        /// "Printer8UP", with or without the S suffix. For example, IPF6300S (4511) is "Printer4UP"
        /// and IPF8300S (4512) is "Printer8UP".
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANON_IPF6350 = 4508,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_CANON_IPF8300 = 4509,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_CANON_IPF8310 = 4510,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANON_IPF6300S = 4511,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_CANON_IPF8300S = 4512,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_CANON_IPF8310S = 4513,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANON_IPF6310S = 4514,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANON_IPF6400 = 4515,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANON_IPF6450 = 4516,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_CANON_IPF8400 = 4517,
        /// <summary>
        /// 4518 is not used, so the Canon iPF values run from 4507 to 4525 with one gap.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_CANON_IPF8410 = 4519,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANON_IPF6410 = 4520,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANON_IPF6460 = 4521,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANON_IPF6400S = 4522,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANON_IPF6410S = 4523,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_CANON_IPF8400S = 4524,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_CANON_IPF8410S = 4525,

        // PrinterFile
        LCS_PRINTER_FILEOUT = 7000,
        /// <summary>
        /// LCS_PRINTER_FILEOUT, _PS and _IMPOSITION (7000 to 7002) and LCS_PRINTER_DEVELOPMENT
        /// (7999) carry no group attribute. 7999 is the highest LCS_PRINTER_ value, one below
        /// LCS_USEPROFILE_MX3 at 8000.
        /// </summary>
        LCS_PRINTER_PS = 7001,
        LCS_PRINTER_IMPOSITION = 7002,

        // PrinterVirtual
        LCS_PRINTER_DEVELOPMENT = 7999,

        // Options
        LCS_USEPROFILE_MX3 = 8000,
        /// <summary>
        /// The use-profile values skip 8008, 8009, 8011, 8018 to 8059 and 8066 to 8072. Each of
        /// these holes is also a hole 100 higher in the edit-profile block, so a new use entry
        /// placed in a hole has its edit slot free at +100.
        /// </summary>
        LCS_USEPROFILE_MX4 = 8001,
        LCS_USEPROFILE_MX5 = 8002,
        LCS_USEPROFILE_INKOPTIMIZER = 8003,
        LCS_USEPROFILE_PHOTOPROOF = 8004,
        LCS_USEPROFILE_RGBOPT = 8005,
        LCS_USEPROFILE_RGB2CMYK = 8006,
        LCS_USE_PAPERSIM = 8007,
        LCS_USEPROFILE_CMYK2CMYK = 8010,
        LCS_USEPROFILE_MXN = 8012,
        LCS_USEPROFILE_CMYK2RGB = 8013,
        LCS_USEPROFILE_MXNDP = 8014,
        LCS_USEPROFILE_INKOPT_CUST = 8015,
        LCS_USEPROFILE_TURBOG_CUST = 8016,
        LCS_USEPROFILE_GMGEXCELLENCE = 8017,
        LCS_USEPROFILE_COLORMASTER20 = 8060,
        LCS_USEPROFILE_CSSUITE_4_8 = 8061,
        LCS_USEPROFILE_CSSUITE_4_9 = 8062,
        LCS_USEPROFILE_CSSUITE_4_10 = 8063,
        LCS_USEPROFILE_CSSUITE_4_10_IO_OFFSET = 8064,
        LCS_USEPROFILE_CSSUITE_4_10_IO_GRAVURE = 8065,
        LCS_USEPROFILE_CHREMOVER = 8073,
        /// <summary>
        /// This use-profile entry has no edit counterpart at 8174.
        /// </summary>
        LCS_USEPROFILE_CS_OBA_EDITION = 8074,
        /// <summary>
        /// LCS_USEPROFILE_CMYK2CLR (8075) and LCS_OC_CMYK2CLR (8236) share part of their names, as
        /// do LCS_USEPROFILE_CLR2CLR (8076) and LCS_OC_CLR2CLR (8237). The values have no fixed
        /// offset between them.
        /// </summary>
        LCS_USEPROFILE_CMYK2CLR = 8075,
        LCS_USEPROFILE_CLR2CLR = 8076,
        LCS_USEPROFILE_CLR2CMYK = 8077,
        LCS_USEPROFILE_SPOT2CLR = 8078,
        LCS_USEPROFILE_CLR_CALIBRATION = 8079,
        LCS_USEPROFILE_CLR_CONV_MERGE = 8080,
        LCS_USEPROFILE_CLR_CONV_LINK = 8081,
        LCS_USEPROFILE_TIMELIMIT_GRAV = 8082,
        LCS_USEPROFILE_TIMELIMIT_DIGI = 8083,
        LCS_USEPROFILE_CMYK2CLR_DIGI = 8084,
        LCS_USEPROFILE_CLR_CONV_MERGE_DIGI = 8085,

        /// <summary>
        /// Where both exist, an edit-profile value is its use-profile value plus 100. For example,
        /// LCS_USEPROFILE_MX3 is 8000 and LCS_EDITPROFILE_MX3 is 8100, and CLR_CONV_MERGE_DIGI is
        /// 8085 and 8185. LCS_USE_PAPERSIM (8007) and LCS_USEPROFILE_CS_OBA_EDITION (8074) have no
        /// edit entry.
        /// </summary>
        LCS_EDITPROFILE_MX3 = 8100,
        LCS_EDITPROFILE_MX4 = 8101,
        LCS_EDITPROFILE_MX5 = 8102,
        LCS_EDITPROFILE_INKOPTIMIZER = 8103,
        LCS_EDITPROFILE_PHOTOPROOF = 8104,
        LCS_EDITPROFILE_RGBOPT = 8105,
        LCS_EDITPROFILE_RGB2CMYK = 8106,
        /// <summary>
        /// This edit entry at 8107 has no use-profile counterpart. 8007 is LCS_USE_PAPERSIM, not a
        /// profile-use entry.
        /// </summary>
        LCS_EDITPROFILE_STATICBLACKMODE = 8107,
        LCS_EDITPROFILE_CMYK2CMYK = 8110,
        LCS_EDITPROFILE_MXN = 8112,
        LCS_EDITPROFILE_CMYK2RGB = 8113,
        LCS_EDITPROFILE_MXNDP = 8114,
        LCS_EDITPROFILE_INKOPT_CUST = 8115,
        LCS_EDITPROFILE_TURBOG_CUST = 8116,
        LCS_EDITPROFILE_GMGEXCELLENCE = 8117,
        LCS_EDITPROFILE_COLORMASTER20 = 8160,
        LCS_EDITPROFILE_CSSUITE_4_8 = 8161,
        LCS_EDITPROFILE_CSSUITE_4_9 = 8162,
        LCS_EDITPROFILE_CSSUITE_4_10 = 8163,
        LCS_EDITPROFILE_CSSUITE_4_10_IO_OFFSET = 8164,
        LCS_EDITPROFILE_CSSUITE_4_10_IO_GRAVURE = 8165,
        LCS_EDITPROFILE_CHREMOVER = 8173,
        LCS_EDITPROFILE_CMYK2CLR = 8175,
        LCS_EDITPROFILE_CLR2CLR = 8176,
        LCS_EDITPROFILE_CLR2CMYK = 8177,
        LCS_EDITPROFILE_SPOT2CLR = 8178,
        LCS_EDITPROFILE_CLR_CALIBRATION = 8179,
        LCS_EDITPROFILE_CLR_CONV_MERGE = 8180,
        LCS_EDITPROFILE_CLR_CONV_LINK = 8181,
        LCS_EDITPROFILE_TIMELIMIT_GRAV = 8182,
        LCS_EDITPROFILE_TIMELIMIT_DIGI = 8183,
        LCS_EDITPROFILE_CMYK2CLR_DIGI = 8184,
        LCS_EDITPROFILE_CLR_CONV_MERGE_DIGI = 8185,
        
        /// <summary>
        /// 8200 starts a separate run after the edit-profile block ends at 8185. 8202 to 8204 and
        /// 8208 to 8219 belong to no member.
        /// </summary>
        LCS_SHOW_INKCOVERAGE_STATISTIC = 8200,
        LCS_PE_TOOLBOX = 8201,
        LCS_PE_EXPORT_DEVICE_LINK = 8205,
        LCS_PE_DOTPROOF_SHARPNESS = 8206,
        LCS_PE_DOTPROOF_SIMPLE_PROF = 8207,

        /// <summary>
        /// The run from 8220 to 8262 has no gaps (8262 - 8220 + 1 = 43 members). It includes
        /// LCS_STDAPPUSER at 8243 and LCS_CS_DEVPARTNER at 8245, which lack the OC part of the
        /// prefix.
        /// </summary>
        LCS_OC_PROFILE_CREATE = 8220,
        LCS_OC_PROFILE_WIZARD = 8221,
        LCS_OC_PROFILE_EXCHANGE = 8222,
        LCS_OC_OFFSET_DATA = 8223,
        LCS_OC_FLEXO_DATA = 8224,
        LCS_OC_GRAVURE_DATA = 8225,
        LCS_OC_POWER_USER = 8226,
        LCS_OC_DEVELOPER = 8227,
        LCS_OC_GALVAFEN_SERVER = 8228,
        LCS_OC_GALVAFEN_CLIENT = 8229,
        LCS_OC_MODULE_CP2OC_NET_CONNECT = 8230,
        LCS_OC_MC_SEPARATION = 8231,
        LCS_OC_COMPATIBILITY_VIEW = 8232,
        LCS_OC_DOTPROOF = 8233,
        LCS_OC_ICCEXPORT = 8234,
        LCS_OC_CMYKRGB2CMYK = 8235,
        LCS_OC_CMYK2CLR = 8236,
        LCS_OC_CLR2CLR = 8237,
        LCS_OC_ITERATE_CONTONE = 8238,
        LCS_OC_DATASERVER_CONN = 8239,
        LCS_OC_SUPPORT_USER = 8240,
        LCS_OC_CALC_OUT_COND = 8241,
        /// <summary>
        /// LCS_OC_E80600 (8242) and LCS_PRODUCT_OPENCOLOR_E80600_OPTION (621) share part of their
        /// names but are distinct values, and only the 621 member carries "Products".
        /// </summary>
        LCS_OC_E80600 = 8242,
        LCS_STDAPPUSER = 8243,
        LCS_OC_DEVPARTNER = 8244,
        LCS_CS_DEVPARTNER = 8245,
        LCS_OC_DIGITAL_DATA = 8246,
        LCS_OC_INKJET_DEVICE = 8247,
        LCS_OC_TONER_DEVICE = 8248,
        /// <summary>
        /// LCS_OC_CXF_EXPORT_LAB and _SPECTRAL (8249, 8250) are separate from
        /// LCS_OPTION_OPENCOLOR_CXF_EXPORT at 800.
        /// </summary>
        LCS_OC_CXF_EXPORT_LAB = 8249,
        LCS_OC_CXF_EXPORT_SPECTRAL = 8250,
        LCS_OC_MULTICOLOR_CALI = 8251,
        LCS_OC_SWATCH_EXPORT_CUSTOM = 8252,
        LCS_OC_SWATCH_EXPORT_PANT = 8253,
        LCS_OC_MULTICOLOR_CONV_MERGE = 8254,
        LCS_OC_MULTICOLOR_CONV_LINK = 8255,
        LCS_OC_PROOFING = 8256,
        LCS_OC_METALIC_SIM = 8257,
        LCS_OC_OPACITY_SIM = 8258,
        LCS_OC_REMOTECLIENT = 8259,
        LCS_OC_LEC2 = 8260,
        LCS_OC_HP_PAGEWIDE = 8261,
        LCS_OC_IMPORT_LAB_DATA = 8262,

        // Features
        LCS_FM_SCREENING = 8300,

        // Converter
        LCS_CONVERT_CONTONE2CONTONE = 9000,
        /// <summary>
        /// The converter and input values are sparse: 9000 to 9002, 9200 to 9202, 9300, 9301 and
        /// 9500, with nothing in 9100 to 9199 or 9400 to 9499. LCS_FM_SCREENING at 8300 likewise
        /// stands alone.
        /// </summary>
        LCS_CONVERT_CTLW2CTLW = 9001,
        LCS_CONVERT_PDF2PDF = 9002,

        // Inputs
        LCS_INPUT_RGB = 9200,
        LCS_INPUT_CMYK = 9201,
        LCS_INPUT_SPOT = 9202,

        LCS_INPUT_PDF = 9300,
        LCS_INPUT_PS = 9301,

        LCS_INPUT_1BIT = 9500,

        // Modules
        LCS_MODULE_COLORPROOF = 10000,
        /// <summary>
        /// The first module values run contiguously from 10000 to 10010, skip 10011 and resume at
        /// 10012 to 10014.
        /// </summary>
        LCS_MODULE_DOTPROOF = 10001,
        LCS_MODULE_DOTPROOF4FILEOUT = 10002,
        LCS_MODULE_DOTPROOFMULTIINK = 10003,
        LCS_MODULE_WHITE_CHAIN = 10004,
        LCS_MODULE_INTERACTIVE = 10005,
        LCS_MODULE_WORKFLOW = 10006,
        LCS_MODULE_ESKOSPOT = 10007,
        LCS_MODULE_SUNSPOT = 10008,
        LCS_MODULE_CUT = 10009,
        LCS_MODULE_MULTIBLE_LAYERS = 10010,
        LCS_MODULE_CREATEJOB = 10012,
        LCS_MODULE_HF_INPUT_INTERFACE = 10013,
        LCS_MODULE_DOTPROOFMXD = 10014,
        /// <summary>
        /// 10101 belongs to no member, so LCS_MODULE_PROFILE_EDITOR (10100) and _RAINBOW (10102)
        /// are two apart.
        /// </summary>
        LCS_MODULE_PROFILE_EDITOR = 10100,
        LCS_MODULE_PROFILE_EDITOR_RAINBOW = 10102,
        LCS_MODULE_SPOTCOLOR_EDITOR = 10200,
        LCS_MODULE_PHOTOSHOP_COLORCONV = 10250,
        LCS_MODULE_PHOTOSHOP_CUSTOMPROFILE = 10251,
        LCS_MODULE_PHOTOSHOP_CHREMOVER = 10252,
        LCS_MODULE_PHOTOSHOP_1STPRDOT = 10253,
        LCS_MODULE_RIP = 10300,
        LCS_MODULE_ADOBERIP_STANDALONE = 10450,
        LCS_MODULE_ADOBERIP_o5 = 10500,
        LCS_MODULE_ADOBERIP_SCALE = 10501,
        LCS_MODULE_MEDIA_MANAGEMENT = 10600,
        /// <summary>
        /// The LCS_MODULE_COLORSERVER_ entries are contiguous from 10800 to 10807.
        /// </summary>
        LCS_MODULE_COLORSERVER_5 = 10800,
        LCS_MODULE_COLORSERVER_API = 10801,
        LCS_MODULE_COLORSERVER_QUEUE = 10802,
        LCS_MODULE_COLORSERVER_XMLJOBTICKET = 10803,
        LCS_MODULE_COLORSERVER_REMOTECLIENT = 10804,
        LCS_MODULE_COLORSERVER_SMARTPROFILER = 10805,
        LCS_MODULE_COLORSERVER_OC_SMP_CMYK = 10806,
        LCS_MODULE_COLORSERVER_OC_SMP_MC = 10807,

        /// <summary>
        /// ADDON (10905) is declared before DIGITAL (10903), so the numeric order differs from the
        /// file order here as well.
        /// </summary>
        LCS_MODULE_PROOFCONTROL_ADDON = 10905,
        /// <summary>
        /// The two LCS_MODULE_PROOFCONTROL_ values, 10903 and 10905, are the highest module values.
        /// 10904 between them belongs to no member.
        /// </summary>
        LCS_MODULE_PROOFCONTROL_DIGITAL = 10903,
        /// <summary>
        /// The OpenColor plug-in modules, 10151 to 10169, fall numerically between
        /// LCS_MODULE_PROFILE_EDITOR_RAINBOW (10102) and LCS_MODULE_SPOTCOLOR_EDITOR (10200),
        /// although they are declared after 10905.
        /// </summary>
        LCS_MODULE_OPENCOLOR_MMC_PLUGIN = 10151,
        LCS_MODULE_OPENCOLOR_PL_PLUGIN = 10152,
        LCS_MODULE_OPENCOLOR_DIC_PLUGIN = 10153,
        /// <summary>
        /// From 10154 to 10163, entries come in SINGLECONNECTION/UNLIMITEDCONNECTION pairs, with
        /// the single one on the even value, for example 10154/10155. The SINGLESEAT/UNLIMITEDSEATS
        /// pairs at 10166 to 10169 follow the same even/odd split.
        /// </summary>
        LCS_MODULE_OPENCOLOR_PACKZ_SINGLECONNECTION = 10154,
        LCS_MODULE_OPENCOLOR_PACKZ_UNLIMITEDCONNECTION = 10155,
        LCS_MODULE_OPENCOLOR_COLORPLUGIN_SINGLECONNECTION = 10156,
        LCS_MODULE_OPENCOLOR_COLORPLUGIN_UNLIMITEDCONNECTION = 10157,
        LCS_MODULE_OPENCOLOR_COLORPROOF_SINGLECONNECTION = 10158,
        LCS_MODULE_OPENCOLOR_COLORPROOF_UNLIMITEDCONNECTION = 10159,
        LCS_MODULE_OPENCOLOR_COLORSERVER_SINGLECONNECTION = 10160,
        LCS_MODULE_OPENCOLOR_COLORSERVER_UNLIMITEDCONNECTION = 10161,
        LCS_MODULE_OPENCOLOR_MEASURECOLOR_SINGLECONNECTION = 10162,
        LCS_MODULE_OPENCOLOR_MEASURECOLOR_UNLIMITEDCONNECTION = 10163,
        /// <summary>
        /// LCS_MODULE_OPENCOLOR_EXPORT_TARGET_VALUES (10164) resembles
        /// LCS_OPTION_OPENCOLOR_EXPORT_TARGETVALS (681) by name, but the values are independent.
        /// </summary>
        LCS_MODULE_OPENCOLOR_EXPORT_TARGET_VALUES = 10164,
        LCS_MODULE_OPENCOLOR_EXPORT_SPECTRAL_VALUES = 10165,
        LCS_MODULE_OPENCOLOR_MEASURECOLOR_SINGLESEAT = 10166,
        LCS_MODULE_OPENCOLOR_MEASURECOLOR_UNLIMITEDSEATS = 10167,
        LCS_MODULE_OPENCOLOR_OEM_SINGLESEAT = 10168,
        LCS_MODULE_OPENCOLOR_OEM_UNLIMITEDSEATS = 10169,
        
        // Languages
        LCS_GERMAN = 11000,
        /// <summary>
        /// The language values run from 11000 to 11011 with no gaps, which gives twelve languages:
        /// 11011 - 11000 + 1.
        /// </summary>
        LCS_ENGLISH = 11001,
        LCS_FRENCH = 11002,
        LCS_SPANISH = 11003,
        LCS_ITALIAN = 11004,
        LCS_CHINESE_SIMPLIFIED = 11005,
        LCS_CHINESE_TRADITIONAL = 11006,
        LCS_JAPANESE = 11007,
        LCS_KOREAN = 11008,
        LCS_PORTUGUESE_BRAZILIAN = 11009,
        /// <summary>
        /// With no gaps in the run, value - 11000 gives a zero-based position among the languages,
        /// for example LCS_TURKISH: 11010 - 11000 = 10.
        /// </summary>
        LCS_TURKISH = 11010,
        LCS_POLISH = 11011,

        /// <summary>
        /// This is a literal 11011, the same value as LCS_POLISH. A language added at 11012 needs
        /// this number raised as well. Converting 11011 to a name may yield either member.
        /// </summary>
        LCS_MAX_LANGUAGE = 11011,

        // Printers
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_EPSON3000 = 1000,
        /// <summary>
        /// The printers from here on hold the lower values 1000 to 6100, below the Epson entries at
        /// 1501 and up declared earlier. Their position in the file says nothing about their
        /// numbers.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_EPSON5000 = 1002,
        /// <summary>
        /// 1001, 1006 and 1009 belong to no member, so the LCS_PRINTER_EPSON values below 1200 are
        /// 1000, 1002 to 1005, 1007, 1008, 1010 and 1011.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_EPSON5500 = 1003,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON7000 = 1004,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_EPSON7500 = 1005,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON9000 = 1007,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON9500 = 1008,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON10000 = 1010,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_EPSON10000CF = 1011,
        [QUARORIOEnumGroupAttribute("PrinterLaser")]
        LCS_PRINTER_EPSONALC8600 = 1200,

        /// <summary>
        /// 2000 to 2003 and 2009 are the lower LCS_PRINTER_HP values, separate from 2504 to 2524.
        /// 2004 to 2008 belong to no member.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_HP10PS = 2000,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_HP100 = 2001,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_HP120NR = 2002,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_HP800 = 2003,
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_HP30 = 2009,

        /// <summary>
        /// LCS_PRINTER_MIMAKIJV2 at 3000 and LCS_PRINTER_MUTOH_RJ8000 at 3200 are the only printer
        /// values from 3000 to 3599.
        /// </summary>
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_MIMAKIJV2 = 3000,
        [QUARORIOEnumGroupAttribute("PrinterVLF")]
        LCS_PRINTER_MIMAKI_JV33_130 = 3700,
        /// <summary>
        /// Only LCS_PRINTER_MIMAKI_JV33_130 above carries "PrinterVLF". This member and the two
        /// Mimaki entries below it, along with LCS_PRINTER_MUTOH_RJ8000, have no attribute.
        /// </summary>
        LCS_PRINTER_MIMAKI_JV33_160 = 3701,
        LCS_PRINTER_MIMAKI_JV33_260 = 3702,
        LCS_PRINTER_MIMAKI_UJF706 = 3703,

        LCS_PRINTER_MUTOH_RJ8000 = 3200,

        /// <summary>
        /// Here W7200 and W8200 are "Printer8UP", W7250 and W6200 "Printer4UP", and W2200
        /// "Printer2UP". The later W6400 at 4505 is "Printer4UP" and W8400 at 4506 "Printer8UP", so
        /// the W6 models share one tag and the W8 models another.
        /// </summary>
        [QUARORIOEnumGroupAttribute("Printer2UP")]
        LCS_PRINTER_CANONW2200 = 4000,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_CANONW7200 = 4001,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANONW7250 = 4002,
        [QUARORIOEnumGroupAttribute("Printer8UP")]
        LCS_PRINTER_CANONW8200 = 4003,
        [QUARORIOEnumGroupAttribute("Printer4UP")]
        LCS_PRINTER_CANONW6200 = 4004,

        /// <summary>
        /// "PrinterSpecial" appears only on these three members. The printer-group values 550 to
        /// 554 have no counterpart named for it.
        /// </summary>
        [QUARORIOEnumGroupAttribute("PrinterSpecial")]
        LCS_PRINTER_IRIS = 5000,
        [QUARORIOEnumGroupAttribute("PrinterSpecial")]
        LCS_PRINTER_FUJIPP = 6000,
        [QUARORIOEnumGroupAttribute("PrinterSpecial")]
        LCS_PRINTER_MINOLTACF900 = 6100,

        // Options
        LCS_OPTION_INKOPTIMIZER_48 = 297,
        /// <summary>
        /// These InkOptimizer options (297 to 298, 337 to 338, 364 to 365) share the 2xx and 3xx
        /// numbers used by products. Unlike LCS_OPTION_INKOPTIMIZER_411 at 614, they carry no
        /// "Products" attribute.
        /// </summary>
        LCS_OPTION_INKOPTIMIZER_48_OFFSET = 298,
        LCS_OPTION_INKOPTIMIZER_49 = 337,
        LCS_OPTION_INKOPTIMIZER_49_OFFSET = 338,
        LCS_OPTION_INKOPTIMIZER_410 = 364,
        LCS_OPTION_INKOPTIMIZER_410_OFFSET = 365,

        /// <summary>
        /// The OpenColor options 475 to 480 and 483 to 488 fill the gaps around the OpenColor
        /// product values 470 to 473 and 481 to 482. A value in 470 to 488 may therefore be a
        /// product or an option.
        /// </summary>
        LCS_OPTION_OPENCOLOR_OFFSET = 475,
        /// <summary>
        /// LCS_OPTION_OPENCOLOR_OFFSET, _FLEXO and _GRAVURE (475 to 477) resemble
        /// LCS_OC_OFFSET_DATA, _FLEXO_DATA and _GRAVURE_DATA (8223 to 8225) by name and order, but
        /// the two runs are independent numbers.
        /// </summary>
        LCS_OPTION_OPENCOLOR_FLEXO = 476,
        LCS_OPTION_OPENCOLOR_GRAVURE = 477,
        LCS_OPTION_OPENCOLOR_CP = 478,
        LCS_OPTION_OPENCOLOR_ECG = 479,
        LCS_OPTION_OPENCOLOR_CP_LOCAL = 480,
        /// <summary>
        /// The _CP and _CP_LOCAL options appear twice: at 478 and 480, and again with _2_ in their
        /// names at 483 and 484.
        /// </summary>
        LCS_OPTION_OPENCOLOR_2_CP = 483,
        LCS_OPTION_OPENCOLOR_2_CP_LOCAL = 484,
        LCS_OPTION_OPENCOLOR_SEPARATION = 485,
        LCS_OPTION_OPENCOLOR_PACKZ_CONNECT = 486,
        LCS_OPTION_OPENCOLOR_PACKZ_CLIENT = 487,
        LCS_OPTION_OPENCOLOR_PACKZ_UNLIMIT_CLIENTS = 488,

        /// <summary>
        /// Licences that the program checks and whose numbers are not in this list. Each has a number of
        /// its own from 20000 up, which no licence above uses, so the licence service grants none of them
        /// unless it knows that number.
        /// </summary>
        AdvancedColorMapping = 20000,
        /// <summary>
        /// This block of 120 members (20119 - 20000 + 1) has no gaps. Unlike the LCS_ members, its
        /// names use mixed case and no common prefix, and none of its members carries a group
        /// attribute.
        /// </summary>
        AdvancedPaper = 20001,
        AllowLicenceForOpenColor = 20002,
        CP_Basic = 20003,
        CP_Color = 20004,
        CP_FlexoProof = 20005,
        CP_Light = 20006,
        CP_Light_Max = 20007,
        CP_Light_NoMA = 20008,
        CP_Light_NoMA_Max = 20009,
        CP_Light_NoMA_Max_PS = 20010,
        CP_Light_NoMA_PS = 20011,
        CP_Light_NoMA_PS_Flex = 20012,
        CP_Light_NoMA_Small = 20013,
        CP_Light_PS = 20014,
        CP_Light_PS_Max = 20015,
        CP_Light_PS_Small = 20016,
        CP_Light_Small = 20017,
        /// <summary>
        /// CP_NotLicensed is an ordinary value, 20018, distinct from LCS_NO_LICENSE (0xFFFFFFFF)
        /// and from LCS_GLOBAL (0). A comparison against one of these three never matches the
        /// others.
        /// </summary>
        CP_NotLicensed = 20018,
        CP_Prepress = 20019,
        CP_Prepress_Multi = 20020,
        CP_Prepress_Small = 20021,
        CP_Proofer = 20022,
        CP_Proofer_Multi = 20023,
        CalibrationWizard = 20024,
        CanUseColorAdvanced = 20025,
        CaptConnectICCProfiler = 20026,
        Collaborate = 20027,
        ColorCompositeEditor = 20028,
        ColorConversionPolicies = 20029,
        ColorData_Spot_MES = 20030,
        ColorData_Spot_UES = 20031,
        ColorOrDotProofing = 20032,
        ColorPolicyFeature = 20033,
        ColorProofWorkflowLicenseKey = 20034,
        ColorSync = 20035,
        Colorproof_RIP_FlexoProof_extension = 20036,
        Colorproof_Software_FlexoProof_extension = 20037,
        CustomCalibrationSets = 20038,
        CustomMX_Profiles = 20039,
        DENSITY_SPOT = 20040,
        DEVICE_LINK = 20041,
        DOTPRInkOptimization = 20042,
        DPCOS4BProduction = 20043,
        DotEmulation = 20044,
        /// <summary>
        /// DotProof (20045) is a different value from LCS_MODULE_DOTPROOF (10001) and from
        /// LCS_PRODUCT_DOTPROOF_MODULE (110).
        /// </summary>
        DotProof = 20045,
        DotProofColor = 20046,
        DotProofOpenColor = 20047,
        DpCos4BSwatches = 20048,
        EpsonActivationLicense = 20049,
        ExclusiveProfiling = 20050,
        GMGPLUGIN_COLORPROOF_LICENSE_CALIBRATION = 20051,
        HD_CUTCHANNEL = 20052,
        ICC_MXD = 20053,
        IS_Printing_WithSilver = 20054,
        IS_Printing_WithWhite = 20055,
        ImposedColorManagedColorSeparation = 20056,
        ImpositionProofer_Software = 20057,
        Is_mpi_I = 20058,
        Job = 20059,
        LICENSE_FREE_PRODUCT = 20060,
        LICENSE_OPENCOLOR = 20061,
        LICENSE_PRODUCT_LayeredPrinting = 20062,
        LICENSE_PRODUCT_MergedJob = 20063,
        LICENSE_PRODUCT_P2P = 20064,
        LiveStripCheck = 20065,
        MXD = 20066,
        MXProfileSimulationWithSpotVarnish = 20067,
        ManualPrintWorkflow = 20068,
        MediaCenterProFeature = 20069,
        MultilayerColorRepresentation = 20070,
        /// <summary>
        /// Mx5 (20071) is separate from LCS_USEPROFILE_MX5 (8002) and LCS_EDITPROFILE_MX5 (8102).
        /// </summary>
        Mx5 = 20071,
        MxProfile_CT = 20072,
        MxProfile_ColorproofDigital = 20073,
        MxProfile_ColorproofOnlyPrint = 20074,
        MxProfile_Desktop = 20075,
        MxProfile_Flexo = 20076,
        MxProfile_Input = 20077,
        MxProfile_MeasurementTypes = 20078,
        MxProfile_Offset = 20079,
        MxProfile_TVI = 20080,
        OVERPRINT = 20081,
        /// <summary>
        /// OpenColor (20082), OpenColorStandard (20083), LICENSE_OPENCOLOR (20061) and
        /// AllowLicenceForOpenColor (20002) are four distinct values despite the shared word.
        /// </summary>
        OpenColor = 20082,
        OpenColorStandard = 20083,
        OpenColor_Prttst = 20084,
        PPP_WWORK_CUSTOMCALIBRATION = 20085,
        Palette = 20086,
        PdfxSoftProofing = 20087,
        ProofControlEcoSolvent = 20088,
        ProofControlInline = 20089,
        ProofTextIcc = 20090,
        ProofTextMxn = 20091,
        ProofingQuarorioDirect = 20092,
        QUARORIO_ColorSpot_Hardware = 20093,
        QUARORIO_ColorSpot_Software = 20094,
        QUARORIO_DotProof_Standalone_Hardware = 20095,
        QUARORIO_DotProof_Standalone_Software = 20096,
        QUARORIO_FlexoProof_Hardware = 20097,
        QUARORIO_FlexoProof_Software = 20098,
        QUARORIO_RemotePrinter = 20099,
        QUARORIO_RemoteProof_Only = 20100,
        QUARORIO_VersionIndependent_ColorProof_Software = 20101,
        QUARORIO_VersionIndependent_DotProof_Hardware = 20102,
        QUARORIO_VersionIndependent_DotProof_Software = 20103,
        QUARORIO_VersionIndependent_FlexoProof_Hardware = 20104,
        QUARORIO_VersionIndependent_FlexoProof_Software = 20105,
        REDDOT = 20106,
        RUBBERIZED_PRESS_CONTROL = 20107,
        RemoteProofingNotification = 20108,
        SCP5300_DotProof = 20109,
        SCP5300_QuarorioDotProof = 20110,
        SCP_DOTPROOFING = 20111,
        ScreenlessCollections = 20112,
        SolidScreenCollections = 20113,
        SpotColorDatabase = 20114,
        StandardAPIHotfolders = 20115,
        TonerRestriction = 20116,
        USBToken_Hardware = 20117,
        WhiteBackground = 20118,
        /// <summary>
        /// The names from 20000 to 20118 are in ordinal, case-sensitive alphabetical order, so
        /// uppercase runs such as CP_ come before Ca. ProcessServerDatabase breaks that order: it
        /// is appended at 20119 instead of before ProofControlEcoSolvent. Because every value is
        /// explicit, a new name can go anywhere in the block as long as its number is unused.
        /// </summary>
        ProcessServerDatabase = 20119,
    }
}
