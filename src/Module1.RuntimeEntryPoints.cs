using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// The rest of the global module class: the C runtime and library entry points that the wrappers
/// of 005, 026 and 039 call.
/// </summary>
internal unsafe partial class Module1
{
    /// <summary>
    /// The text of a native exception, as ProcessingException reads it.
    /// </summary>
    internal static char* wc(QUARORIO.Snippets.UnmanagedException* exception)
    {
        return exception->GetFormattedMessage();
    }

    /// <summary>
    /// Writes the standard XML to path with its checksum recomputed over the values the standard
    /// loader verifies. False when the XML is no valid standard or the file cannot be written.
    /// </summary>
    internal static bool UpdateChecksumAndSaveManaged(string xml, string path, int options)
    {
        File.WriteAllText(path, xml);
        QUARORIO.CP.Standard.StandardProofControlWrapper standard = new QUARORIO.CP.Standard.StandardProofControlWrapper();
        string errorMessage;
        if (!standard.LoadStandard(path, out errorMessage, false))
        {
            return false;
        }
        return standard.SaveStandard(out errorMessage);
    }

    /// <summary>
    /// A block of size bytes whose address is a multiple of alignment (a power of two). The
    /// address of the underlying allocation is kept just below the block for _aligned_free.
    /// </summary>
    internal static void* _aligned_malloc(ulong size, ulong alignment)
    {
        IntPtr raw = Marshal.AllocHGlobal((IntPtr)(long)(size + alignment + (ulong)sizeof(IntPtr)));
        ulong aligned = ((ulong)raw + (ulong)sizeof(IntPtr) + alignment - 1ul) & ~(alignment - 1ul);
        ((IntPtr*)aligned)[-1] = raw;
        return (void*)aligned;
    }

    /// <summary>
    /// Frees a block from _aligned_malloc; null is ignored.
    /// </summary>
    internal static void _aligned_free(void* block)
    {
        if (block != null)
        {
            Marshal.FreeHGlobal(((IntPtr*)block)[-1]);
        }
    }

    /// <summary>
    /// Stops the native Canon media library (IPFML) on its data buffer. That library never runs
    /// here (InitMediaLib does not start it), so there is nothing to stop.
    /// </summary>
    internal static void IPFML_Terminate(byte* mediaData)
    {
    }

    // ---- C runtime and Windows entry points ----

    private static int* s_errno;
    private static ulong* s_printfOptions;
    private static char* s_ctimeBuffer;

    internal static void free(void* _Block)
    {
        if (_Block != null)
        {
            Marshal.FreeHGlobal((IntPtr)_Block);
        }
    }

    /// <summary>
    /// Copies _Size bytes; overlapping ranges copy correctly.
    /// </summary>
    internal static void* memmove(void* _Dst, void* _Src, ulong _Size)
    {
        Buffer.MemoryCopy(_Src, _Dst, _Size, _Size);
        return _Dst;
    }

    /// <summary>
    /// The errno slot of the process, kept in native memory so that callers can write through it.
    /// </summary>
    internal static int* _errno()
    {
        if (s_errno == null)
        {
            s_errno = (int*)Marshal.AllocHGlobal(sizeof(int));
            *s_errno = 0;
        }
        return s_errno;
    }

    /// <summary>
    /// The invalid-parameter handler reports nothing here; the caller goes on to return its error
    /// code.
    /// </summary>
    internal static void _invalid_parameter_noinfo()
    {
    }

    internal static uint GetLastError()
    {
        return (uint)Marshal.GetLastWin32Error();
    }

    internal static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        return (((ulong*)rguid1)[0] == ((ulong*)rguid2)[0] && ((ulong*)rguid1)[1] == ((ulong*)rguid2)[1]) ? 1 : 0;
    }

    internal static long _time64(long* _Time)
    {
        long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        if (_Time != null)
        {
            *_Time = now;
        }
        return now;
    }

    /// <summary>
    /// The local time of *_Time as ctime writes it ("Wed Jan 02 02:03:55 1980\n"), in one buffer
    /// that the next call overwrites.
    /// </summary>
    internal static char* _wctime64(long* _Time)
    {
        if (_Time == null || *_Time < 0)
        {
            return null;
        }
        if (s_ctimeBuffer == null)
        {
            s_ctimeBuffer = (char*)Marshal.AllocHGlobal(26 * sizeof(char));
        }
        DateTime local = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(*_Time).ToLocalTime();
        string text = local.ToString("ddd MMM dd HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture) + "\n";
        for (int index = 0; index < text.Length; index++)
        {
            s_ctimeBuffer[index] = text[index];
        }
        s_ctimeBuffer[text.Length] = '\0';
        return s_ctimeBuffer;
    }

    /// <summary>
    /// Fills the status of the file named by _FileName (ANSI). -1 with errno 2 (ENOENT) when it does
    /// not exist.
    /// </summary>
    internal static int _stat64i32(sbyte* _FileName, _stat64i32* _Stat)
    {
        string path = new string(_FileName);
        FileSystemInfo info = Directory.Exists(path) ? (FileSystemInfo)new DirectoryInfo(path) : new FileInfo(path);
        if (!info.Exists)
        {
            *_errno() = 2;
            return -1;
        }
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        *_Stat = new _stat64i32();
        _Stat->st_mode = (ushort)(info is DirectoryInfo ? 0x4000 | 0x1C0 : 0x8000 | 0x180);
        _Stat->st_nlink = 1;
        _Stat->st_size = info is FileInfo ? (int)((FileInfo)info).Length : 0;
        _Stat->st_atime = (long)(info.LastAccessTimeUtc - epoch).TotalSeconds;
        _Stat->st_mtime = (long)(info.LastWriteTimeUtc - epoch).TotalSeconds;
        _Stat->st_ctime = (long)(info.CreationTimeUtc - epoch).TotalSeconds;
        return 0;
    }

    /// <summary>
    /// Runs the function when the process exits.
    /// </summary>
    internal static void _atexit_m(delegate*<void> _Function)
    {
        IntPtr function = (IntPtr)_Function;
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => ((delegate*<void>)function)();
    }

    /// <summary>
    /// Copies the wide string into a buffer of _SizeInWords characters. A string that does not
    /// fit leaves the buffer empty and gives 34 (ERANGE); null pointers give 22 (EINVAL).
    /// </summary>
    internal static int wcscpy_s(char* _Destination, ulong _SizeInWords, char* _Source)
    {
        return wcsncpy_s(_Destination, _SizeInWords, _Source, ulong.MaxValue);
    }

    /// <summary>
    /// As wcscpy_s, but copies at most _MaxCount characters.
    /// </summary>
    internal static int wcsncpy_s(char* _Destination, ulong _SizeInWords, char* _Source, ulong _MaxCount)
    {
        if (_Destination == null || _SizeInWords == 0ul)
        {
            return 22;
        }
        if (_Source == null)
        {
            *_Destination = '\0';
            return 22;
        }
        ulong length = 0ul;
        while (length < _MaxCount && _Source[length] != '\0')
        {
            length++;
        }
        if (length >= _SizeInWords)
        {
            *_Destination = '\0';
            return 34;
        }
        memmove(_Destination, _Source, length * 2ul);
        _Destination[length] = '\0';
        return 0;
    }

    /// <summary>
    /// The first place where _SubString occurs in _String, or null.
    /// </summary>
    internal static sbyte* egl(sbyte* _String, sbyte* _SubString)
    {
        for (sbyte* start = _String; ; start++)
        {
            sbyte* text = start;
            sbyte* pattern = _SubString;
            while (*pattern != 0 && *text == *pattern)
            {
                text++;
                pattern++;
            }
            if (*pattern == 0)
            {
                return start;
            }
            if (*start == 0)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The message text of a system error code, written into lpBuffer (or, with
    /// FORMAT_MESSAGE_ALLOCATE_BUFFER, into a new block whose address goes to lpBuffer). Returns
    /// the number of characters written, 0 when the buffer is too small.
    /// </summary>
    internal static uint FormatMessageW(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, char* lpBuffer, uint nSize, sbyte** Arguments)
    {
        string text = new System.ComponentModel.Win32Exception((int)dwMessageId).Message + "\r\n";
        char* target = lpBuffer;
        if ((dwFlags & 0x100u) != 0u)
        {
            target = (char*)Marshal.AllocHGlobal((text.Length + 1) * 2);
            *(char**)lpBuffer = target;
        }
        else if (nSize <= (uint)text.Length)
        {
            return 0u;
        }
        for (int index = 0; index < text.Length; index++)
        {
            target[index] = text[index];
        }
        target[text.Length] = '\0';
        return (uint)text.Length;
    }

    internal static ulong* __local_stdio_printf_options()
    {
        if (s_printfOptions == null)
        {
            s_printfOptions = (ulong*)Marshal.AllocHGlobal(sizeof(ulong));
            *s_printfOptions = 0ul;
        }
        return s_printfOptions;
    }

    /// <summary>
    /// Stand-in for the C runtime's formatter: the format text is taken as it is, without
    /// conversions. Returns its length; with a buffer it is also copied (truncated to the buffer).
    /// </summary>
    internal static int __stdio_common_vswprintf(ulong _Options, char* _Buffer, ulong _BufferCount, char* _Format, void* _Locale, sbyte* _ArgList)
    {
        int length = 0;
        while (_Format[length] != '\0')
        {
            length++;
        }
        if (_Buffer != null && _BufferCount > 0ul)
        {
            ulong count = Math.Min((ulong)length, _BufferCount - 1ul);
            memmove(_Buffer, _Format, count * 2ul);
            _Buffer[count] = '\0';
        }
        return length;
    }

    /// <summary>
    /// Native resources are not kept in this module: no string resource block is found.
    /// </summary>
    internal static HRSRC__* FindResourceW(HINSTANCE__* hModule, char* lpName, char* lpType)
    {
        return null;
    }

    // ---- BSTR: a 4-byte byte count, the characters, then a null character ----

    internal static char* SysAllocStringByteLen(sbyte* psz, uint len)
    {
        byte* block = (byte*)Marshal.AllocHGlobal((IntPtr)(long)(4ul + len + 2ul));
        *(uint*)block = len;
        if (psz != null)
        {
            memmove(block + 4, psz, len);
        }
        block[4 + len] = 0;
        block[5 + len] = 0;
        return (char*)(block + 4);
    }

    internal static char* SysAllocString(char* psz)
    {
        if (psz == null)
        {
            return null;
        }
        uint length = 0u;
        while (psz[length] != '\0')
        {
            length++;
        }
        return SysAllocStringByteLen((sbyte*)psz, length * 2u);
    }

    internal static void SysFreeString(char* bstrString)
    {
        if (bstrString != null)
        {
            Marshal.FreeHGlobal((IntPtr)((byte*)bstrString - 4));
        }
    }

    internal static uint SysStringByteLen(char* bstr)
    {
        return bstr == null ? 0u : *(uint*)((byte*)bstr - 4);
    }

    internal static uint SysStringLen(char* pbstr)
    {
        return SysStringByteLen(pbstr) / 2u;
    }

    /// <summary>
    /// Compares two BSTRs in the current culture; a null BSTR is empty. 0 less, 1 equal, 2 greater.
    /// </summary>
    internal static int VarBstrCmp(char* bstrLeft, char* bstrRight, uint lcid, uint dwFlags)
    {
        string left = bstrLeft == null ? string.Empty : new string(bstrLeft, 0, (int)SysStringLen(bstrLeft));
        string right = bstrRight == null ? string.Empty : new string(bstrRight, 0, (int)SysStringLen(bstrRight));
        int result = string.Compare(left, right, StringComparison.CurrentCulture);
        return result < 0 ? 0 : (result == 0 ? 1 : 2);
    }
}
