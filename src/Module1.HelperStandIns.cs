// Stand-ins for the native module's own helpers that the piece in Module1.RuntimeLibrary.cs calls.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    private static QUARORIO.Diagnostics.TraceSettings* s_traceSettings;

    /// <summary>
    /// operator new: a block of the given size from the native heap.
    /// </summary>
    internal static void* @new(ulong _Size)
    {
        return New(_Size);
    }

    /// <summary>
    /// Large blocks take the same heap as small ones.
    /// </summary>
    internal static void* AllocateLargeBlock(ulong _Bytes)
    {
        return New(_Bytes);
    }

    /// <summary>
    /// Raises the HRESULT as an exception, as ATL does on a failed call.
    /// </summary>
    internal static void AtlThrowImpl(int hr)
    {
        throw new COMException(null, hr);
    }

    internal static ATL.ATLSTRINGRESOURCEIMAGE* _AtlGetStringResourceImage(HINSTANCE__* hInstance, HRSRC__* hResource, uint id)
    {
        return null;
    }

    internal static int InitializeCriticalSectionEx(_RTL_CRITICAL_SECTION* lpCriticalSection, uint dwSpinCount, uint Flags)
    {
        *lpCriticalSection = new _RTL_CRITICAL_SECTION();
        return 1;
    }

    /// <summary>
    /// Replaces the held BSTR by a copy of src. E_OUTOFMEMORY (as an HRESULT) when the copy fails.
    /// </summary>
    internal static int CComBSTRAssignBSTR(ATL.CComBSTR* i, char* src)
    {
        if (*(char**)i != src)
        {
            SysFreeString(*(char**)i);
            *(char**)i = src == null ? null : SysAllocStringByteLen((sbyte*)src, SysStringByteLen(src));
            if (src != null && *(char**)i == null)
            {
                return -2147024882;
            }
        }
        return 0;
    }

    // ---- stand-ins for the native module's own helpers ----

    internal static void ModuleExitHandler()
    {
    }

    internal static ATL.IAtlStringMgr* GetDefaultManager()
    {
        return null;
    }

    internal static void CSimpleStringCopyCtor(ATL.cc* i, ATL.cc* strSrc)
    {
        *(ulong*)i = *(ulong*)strSrc;
    }

    internal static void CSimpleStringDtor(ATL.cc* i)
    {
        *(ulong*)i = 0ul;
    }

    internal static void CSimpleStringCtor(ATL.cc* i, ATL.IAtlStringMgr* pStringMgr)
    {
        *(ulong*)i = 0ul;
    }

    internal static std.cu* dle(std.cu* i)
    {
        return i;
    }

    internal static std.cm* dlf(std.cu* i)
    {
        return (std.cm*)i;
    }

    internal static std.ck* dlg(std.cu* i)
    {
        return (std.ck*)i;
    }

    internal static std.cw* dlh(std.cu* i)
    {
        return (std.cw*)i;
    }

    internal static void cjz(std.cw* i, std.cj* _Ptr)
    {
    }

    internal static std.cj* BvFindNode(std.bv* i, std.bq* _Keyval)
    {
        return null;
    }

    internal static bool BqLess(std.bq* _Left, std.bq* _Right)
    {
        return *(ulong*)_Left < *(ulong*)_Right;
    }

    internal static std.bu* dld(ulong _Address)
    {
        return (std.bu*)_Address;
    }

    internal static void GwTidy(std.gw* i)
    {
    }

    internal static void GyTidy(std.gy* i)
    {
    }

    internal static void HbTidy(std.hb* i)
    {
    }

    internal static void cnn(std.bq* i, std.bq* _Right)
    {
        *(ulong*)i = *(ulong*)_Right;
    }

    internal static std.js* dof(std.js* i)
    {
        return i;
    }

    internal static std.jp* dog(std.js* i)
    {
        return (std.jp*)i;
    }

    internal static std.ju* doh(std.js* i)
    {
        return (std.ju*)i;
    }

    internal static std.jo* dov(std.js* i)
    {
        return (std.jo*)i;
    }

    internal static void cua(std.ju* i, std.jq* _Ptr)
    {
    }

    internal static std.jn* JmFindNode(std.jm* i, std.bo* _Keyval)
    {
        return null;
    }

    internal static bool BoLess(std.bo* _Left, std.bo* _Right)
    {
        return *(ulong*)_Left < *(ulong*)_Right;
    }

    internal static std.jk* dpy(ulong _Address)
    {
        return (std.jk*)_Address;
    }

    internal static void JkDtor(std.jk* i)
    {
    }

    internal static std.ht* dpb(std.ht* i)
    {
        return i;
    }

    internal static std.ho* dpc(std.ht* i)
    {
        return (std.ho*)i;
    }

    internal static std.hv* dpd(std.ht* i)
    {
        return (std.hv*)i;
    }

    internal static std.hs* egz(std.ht* i)
    {
        return (std.hs*)i;
    }

    internal static void cvj(std.hm* i)
    {
    }

    internal static void cvu(std.hv* i, std.hn* _Ptr)
    {
    }

    internal static void StackWalker2InternalDtor(QUARORIO.Diagnostics.StackWalker2Internal* i)
    {
    }

    internal static void LogSinkDtor(QUARORIO.Diagnostics.ILogSink* i)
    {
    }

    internal static void ApplicationSettingsBaseDtor(QUARORIO.Snippets.ApplicationSettingsBase* i)
    {
    }

    internal static void FileFilterElementDtor(FileFilterElement* i)
    {
    }

    internal static QUARORIO.Diagnostics.TraceSettings* TraceSettingsCtor(QUARORIO.Diagnostics.TraceSettings* i)
    {
        return i;
    }

    /// <summary>
    /// The trace settings of the module, built on first use.
    /// </summary>
    internal static QUARORIO.Diagnostics.TraceSettings* GetTraceSettingsInstance()
    {
        if (s_traceSettings == null)
        {
            s_traceSettings = NewTraceSettings();
        }
        return s_traceSettings;
    }

    /// <summary>
    /// No trace book is configured here: every name traces at level 0.
    /// </summary>
    internal static int GetTraceLevel(QUARORIO.Diagnostics.TraceSettings* i, char* name)
    {
        return 0;
    }

    internal static void AddTraceBook(char* name, int level)
    {
    }
}
