/*
 * Mirrors the Win32 COM constants for activation contexts, apartment initialization and class
 * object registration as flag enums usable in interop calls.
 */
using System;

namespace QUARORIO.ServiceTools.Com
{
  [Flags]
  public enum CLSCTX : uint
  {
    CLSCTX_INPROC_SERVER        = 0x1,
    CLSCTX_INPROC_HANDLER       = 0x2,
    CLSCTX_LOCAL_SERVER         = 0x4,
    CLSCTX_INPROC_SERVER16      = 0x8,
    CLSCTX_REMOTE_SERVER        = 0x10,
    CLSCTX_INPROC_HANDLER16     = 0x20,
    CLSCTX_RESERVED1            = 0x40,
    CLSCTX_RESERVED2            = 0x80,
    CLSCTX_RESERVED3            = 0x100,
    CLSCTX_RESERVED4            = 0x200,
    CLSCTX_NO_CODE_DOWNLOAD     = 0x400,
    CLSCTX_RESERVED5            = 0x800,
    CLSCTX_NO_CUSTOM_MARSHAL    = 0x1000,
    CLSCTX_ENABLE_CODE_DOWNLOAD = 0x2000,
    CLSCTX_NO_FAILURE_LOG       = 0x4000,
    CLSCTX_DISABLE_AAA          = 0x8000,
    CLSCTX_ENABLE_AAA           = 0x10000,
    CLSCTX_FROM_DEFAULT_CONTEXT = 0x20000,

    /// <summary>
    /// CLSCTX_INPROC = 0x1 | 0x2 = 0x3, and CLSCTX_SERVER = 0x1 | 0x4 | 0x10 = 0x15.
    /// </summary>
    CLSCTX_INPROC               = (CLSCTX_INPROC_SERVER | CLSCTX_INPROC_HANDLER),
    CLSCTX_SERVER               = (CLSCTX_INPROC_SERVER | CLSCTX_LOCAL_SERVER | CLSCTX_REMOTE_SERVER),
    /// <summary>
    /// CLSCTX_ALL = 0x3 | 0x15 | 0x10 = 0x17, because the remote server bit is already part of
    /// CLSCTX_SERVER.
    /// </summary>
    CLSCTX_ALL                  = (CLSCTX_INPROC | CLSCTX_SERVER | CLSCTX_REMOTE_SERVER)
  }

  [Flags]
  public enum COINIT : uint
  {
    /// <summary>
    /// Multithreaded is zero, so it applies whenever the apartment-threaded bit 0x2 is absent, and
    /// HasFlag with it is true for any value.
    /// </summary>
    COINIT_MULTITHREADED        = 0x0,
    COINIT_APARTMENTTHREADED    = 0x2,
    COINIT_DISABLE_OLE1DDE      = 0x4,
    COINIT_SPEED_OVER_MEMORY    = 0x8
  }

  [Flags]
  public enum REGCLS : uint
  {
    /// <summary>
    /// Single use is zero, so it holds whenever bit 0x1 for multiple use is clear, and it cannot be
    /// tested as a set bit.
    /// </summary>
    REGCLS_SINGLEUSE            = 0,
    REGCLS_MULTIPLEUSE          = 1,
    REGCLS_MULTI_SEPARATE       = 2,
    REGCLS_SUSPENDED            = 4,
    REGCLS_SURROGATE            = 8
  }
}
