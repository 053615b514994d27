using System.Runtime.InteropServices;

internal partial class Module1
{
	internal static uint GetDefaultValue()
	{
		return 3u;
	}

	/// <summary>
	/// The HRESULT is stored in the first int of the exception object.
	/// </summary>
	internal unsafe static ATL.CAtlException* SetExceptionHResult(ATL.CAtlException* exception, int hr)
	{
		*(int*)exception = hr;
		return exception;
	}

	/// <summary>
	/// Every path returns nError unchanged, so the return value is useful only if AtlThrow returns. 0
	/// and 80 get no AtlThrow call. 12 gets one call. 22 and 34 get two calls. Any other code gets
	/// three, in a fixed order.
	/// </summary>
	internal static int CheckErrorCode(int nError)
	{
		switch (nError)
		{
		case 0:
		case 80:
			return nError;
		case 12:
			AtlThrow(-2147024882);
			return nError;
		case 22:
		case 34:
			AtlThrow(-2147024809);
			AtlThrow(-2147024882);
			return nError;
		default:
			AtlThrow(-2147467259);
			AtlThrow(-2147024809);
			AtlThrow(-2147024882);
			return nError;
		}
	}

	internal unsafe static ATL.CComBSTR* InitBstr(ATL.CComBSTR* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal unsafe static uint GetBstrLength(ATL.CComBSTR* self)
	{
		return SysStringLen((char*)(*(long*)self));
	}

	internal unsafe static char* GetBstrPointer(ATL.CComBSTR* self)
	{
		return (char*)(*(long*)self);
	}

	/// <summary>
	/// Copies the full byte length rather than the character length, so embedded nulls and odd byte
	/// counts survive. An empty wrapper gives null without allocating.
	/// </summary>
	internal unsafe static char* CopyBstr(ATL.CComBSTR* self)
	{
		ulong value = (ulong)(*(long*)self);
		if (value == 0)
		{
			return (char*)0L;
		}
		uint byteLength = SysStringByteLen((char*)value);
		return (char*)SysAllocStringByteLen((sbyte*)value, byteLength);
	}

	/// <summary>
	/// The slot is cleared after freeing so that a second release does not free the same string
	/// again. FreeBstr below leaves the stale pointer in place, so it must be the last use.
	/// </summary>
	internal unsafe static void FreeBstrAndReset(ATL.CComBSTR* self)
	{
		SysFreeString((char*)(*(long*)self));
		*(long*)self = 0L;
	}

	internal unsafe static void FreeBstr(ATL.CComBSTR* self)
	{
		SysFreeString((char*)(*(long*)self));
	}

	internal unsafe static void RegisterExitHandler()
	{
		_atexit_m(&FreeDefaultStringManager);
	}

	internal unsafe static ATL.IAtlStringMgr* AsStringManagerInterface(ATL.CAtlStringMgr* self)
	{
		return (ATL.IAtlStringMgr*)self;
	}

	internal unsafe static void* GetStaticInitializerPointer(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* self)
	{
		return self;
	}

	internal unsafe static void InitStringManager()
	{
		GetDefaultStringManager();
	}

	/// <summary>
	/// Does nothing on null. Clears the slot only after ReleaseBstrData, so the wrapper cannot keep pointing at
	/// released data.
	/// </summary>
	internal unsafe static void ReleaseBstrWrapper(_bstr_t* self)
	{
		ulong value = (ulong)(*(long*)self);
		if (value != 0)
		{
			ReleaseBstrData(value);
			*(long*)self = 0L;
		}
	}

	internal unsafe static ATL.BufferAccess* GetAzBuffer(ATL.AtlAllocZone* self)
	{
		return (ATL.BufferAccess*)(*(long*)self);
	}

	internal unsafe static char* GetBbBuffer(ATL.BufferBlock* self)
	{
		return (char*)(*(long*)self);
	}

	internal unsafe static void* PlacementNew(ulong _Size, void* _Where)
	{
		return _Where;
	}

	internal unsafe static void ReleaseBufferProxy(std.cz* self)
	{
		ResetDbBxty((std.db._Bxty*)self);
	}

	internal unsafe static std.cx* ForwardCxPointer(std.cx* _Val)
	{
		return _Val;
	}

	internal unsafe static std.cx* ForwardCxValue(std.cx* _Val)
	{
		return _Val;
	}

	internal unsafe static std.dd* ForwardDdPointer(std.dd* _Arg)
	{
		return _Arg;
	}

	internal unsafe static char* ForwardCharPointer(char* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static std.db* ForwardDbPointer(std.db* _Val)
	{
		return _Val;
	}

	internal unsafe static std.db* ForwardDbValue(std.db* _Val)
	{
		return _Val;
	}

	internal unsafe static std.dd* ForwardDdArgument(std.dd* _Arg)
	{
		return _Arg;
	}

	internal unsafe static char** ForwardCharPointerPointer(char** _Val)
	{
		return _Val;
	}

	internal unsafe static char** ForwardCharPointerArgument(char** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns 0 or an errno-style code rather than throwing. Checks run in order: a zero source
	/// size succeeds before any pointer is looked at, so null pointers with size 0 are accepted.
	/// Otherwise a null pointer gives 22 and a destination smaller than the source gives 34, and
	/// errno is set to match before the invalid-parameter handler runs.
	/// </summary>
	internal unsafe static int SafeMemoryCopy(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
	{
		// Empty copy: nothing is read or written, so both pointers may be null here.
		if (_SourceSize == 0)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		// Equal sizes pass. Only a destination strictly smaller than the source is refused, for
		// example 8 bytes into a 16-byte destination passes and 16 into 8 fails.
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		// memmove rather than memcpy, so overlapping source and destination ranges still copy
		// correctly.
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	/// <summary>
	/// String resources are stored in blocks of 16, and the block id is (id &gt;&gt; 4) + 1. For
	/// example id 35 is looked up in block 3, and PickStringResourceImage then picks the entry inside that block.
	/// Resource type 6 is the Win32 string-table type. A missing block gives null, so callers must
	/// handle null.
	/// </summary>
	internal unsafe static ATL.ATLSTRINGRESOURCEIMAGE* LoadStringResourceImage(HINSTANCE__* hInstance, uint id)
	{
		HRSRC__* hRsrc;
		if ((hRsrc = FindResourceW(hInstance, (char*)(ushort)((id >> 4) + 1), (char*)6L)) == null)
		{
			return null;
		}
		return PickStringResourceImage(hInstance, hRsrc, id);
	}

	/// <summary>
	/// Passes a null buffer of size 0 so that only the length is measured. The result counts
	/// characters without the terminator, and any negative result from the runtime is reported as
	/// -1.
	/// </summary>
	internal unsafe static int FormatWideString(char* pszFormat, sbyte* args)
	{
		int length = __stdio_common_vswprintf(*(ulong*)__local_stdio_printf_options() | 6uL, null, 0uL, pszFormat, null, args);
		if (length < 0)
		{
			return -1;
		}
		return length;
	}

	internal static void ResetNullGuid()
	{
		ya = GUID_NULL;
	}

	internal unsafe static char* GetEaBuffer(ATL.EventArgsBlock* self)
	{
		return (char*)(*(long*)self);
	}

	internal unsafe static ATL.ay* AssignStringFromString(ATL.ay* self, ATL.ay* strSrc)
	{
		AssignWideString((ATL.BufferBlock*)self, (ATL.BufferBlock*)strSrc);
		return self;
	}

	/// <summary>
	/// The stored pointer is 24 bytes past the block handed to ReleaseStringData, so the offset must match the
	/// layout InitEmptyWideString creates. The same rule applies to every ReleaseStringData call in this file.
	/// </summary>
	internal unsafe static void ReleaseStringBuffer(ATL.ay* self)
	{
		ReleaseStringData(*(long*)self - 24);
	}

	internal unsafe static ATL.ay* InitStringFromManager(ATL.ay* self)
	{
		ATL.IAtlStringMgr* string_mgr = GetDefaultStringManager();
		InitEmptyWideString((ATL.BufferBlock*)self, string_mgr);
		return self;
	}

	internal unsafe static char* GetBbPointer(ATL.BufferBlock* self)
	{
		return (char*)(*(long*)self);
	}

	internal unsafe static void ReleaseBbBuffer(ATL.BufferBlock* self)
	{
		ReleaseStringData(*(long*)self - 24);
	}

	internal static void ThrowInvalidArgument()
	{
		AtlThrow(-2147024882);
	}

	/// <summary>
	/// Only heap buffers are freed. When the fixed stack buffer was big enough, pBuff equals it and
	/// must not be passed to free. nFixedBufferLength is not consulted.
	/// </summary>
	internal unsafe static void FreeIfNotFixedBuffer(char* pBuff, char* pszFixedBuffer, int nFixedBufferLength)
	{
		if (pBuff != pszFixedBuffer)
		{
			free(pBuff);
		}
	}

	internal unsafe static char* GetWideCTime(long* _Time)
	{
		return _wctime64(_Time);
	}

	internal static long GetMaxTimeValue()
	{
		return long.MaxValue;
	}

	internal unsafe static void ResetContainerBase(std._Container_base0* self)
	{
	}

	internal unsafe static void SwapContainerBase(std._Container_base0* self, std._Container_base0* other)
	{
	}

	internal unsafe static void InitContainerBaseWithAllocator(std._Container_base0* self, std._Fake_allocator* allocator)
	{
	}

	internal unsafe static std._Fake_proxy_ptr_impl* InitFakeProxyPointer(std._Fake_proxy_ptr_impl* self, std._Fake_allocator* allocator, std._Container_base0* container)
	{
		return self;
	}

	internal unsafe static void ResetFakeProxyPointer(std._Fake_proxy_ptr_impl* self)
	{
	}

	internal unsafe static long GetTime64(long* _Time)
	{
		return _time64(_Time);
	}

	internal unsafe static std.cx* AssignCx(std.cx* self, std.cx* _Right)
	{
		AssignWideStringCopy(self, _Right);
		return self;
	}

	internal unsafe static std.dd* GetDdPointer(std.dd* self)
	{
		return self;
	}

	internal unsafe static std.ed* InitEdFromPointer(std.ed* self, sbyte* pointer, std._Container_base0* container)
	{
		*(long*)self = (long)pointer;
		return self;
	}

	internal unsafe static void ResetDa(std.da* self)
	{
	}

	internal unsafe static void ResetDbBxty(std.db._Bxty* self)
	{
	}

	internal unsafe static void ResetDcBxty(std.dc._Bxty* self)
	{
	}

	/// <summary>
	/// Ties return _Left. The result is a pointer into the caller's storage, not a copy.
	/// </summary>
	internal unsafe static ulong* MaxUlongPointer(ulong* _Left, ulong* _Right)
	{
		if (*(ulong*)_Left < *(ulong*)_Right)
		{
			return _Right;
		}
		return _Left;
	}

	internal unsafe static std.dg* CastDaToDg(std.da* self)
	{
		return (std.dg*)self;
	}

	internal static ulong IdentityULong(ulong _Len)
	{
		return _Len;
	}

	internal unsafe static std.dc* GetDcPointer(std.dc* _Val)
	{
		return _Val;
	}

	internal unsafe static sbyte* GetSbytePointer(sbyte* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// One less than the char allocator's limit. Callers compare sizes against this value, so the
	/// two limits must stay in step.
	/// </summary>
	internal unsafe static ulong GetCxMaxSize(std.cx* self)
	{
		return 9223372036854775806L;
	}

	/// <summary>
	/// _Count is checked before doubling so the byte count cannot wrap. The largest allowed value,
	/// times 2, still fits in a ulong. Requests of 4096 bytes or more go to _Allocate_manually_vector_aligned, smaller ones to
	/// New, and zero gives null. For example 2048 characters are 4096 bytes and take the _Allocate_manually_vector_aligned path.
	/// </summary>
	internal unsafe static char* AllocateCharBuffer(std.dd* self, ulong _Count)
	{
		if (_Count > 9223372036854775807L)
		{
			_Xlen_string();
		}
		ulong byteCount = _Count * 2;
		void* result;
		if (byteCount >= 4096)
		{
			result = _Allocate_manually_vector_aligned(byteCount);
		}
		else if (byteCount != 0)
		{
			result = New(byteCount);
		}
		else
		{
			result = null;
		}
		return (char*)result;
	}

	internal unsafe static ulong GetCwMaxSize(std.cw* self)
	{
		return 9223372036854775807L;
	}

	/// <summary>
	/// Same size split as the char version, but _Count is already in bytes, so no overflow check is
	/// needed. Zero gives null, not an empty allocation.
	/// </summary>
	internal unsafe static sbyte* AllocateSbyteBuffer(std.dg* self, ulong _Count)
	{
		void* result;
		if (_Count >= 4096)
		{
			result = _Allocate_manually_vector_aligned(_Count);
		}
		else if (_Count != 0)
		{
			result = New(_Count);
		}
		else
		{
			result = null;
		}
		return (sbyte*)result;
	}

	internal unsafe static std.dg* GetDgPointer(std.dg* self)
	{
		return self;
	}

	internal unsafe static ulong GetDgMaxSize(std.dg* allocator)
	{
		return ulong.MaxValue;
	}

	internal unsafe static std.dg* CastDaToDgPointer(std.da* self)
	{
		return (std.dg*)self;
	}

	/// <summary>
	/// Ties return _Left.
	/// </summary>
	internal unsafe static ulong* MinUlongPointer(ulong* _Left, ulong* _Right)
	{
		if (*(ulong*)_Right < *(ulong*)_Left)
		{
			return _Right;
		}
		return _Left;
	}

	internal unsafe static void AssignSbytePointer(sbyte** _Obj, sbyte** _Val)
	{
		*(long*)_Obj = *(long*)_Val;
	}

	internal unsafe static sbyte** GetSbytePointerPointer(sbyte** _Val)
	{
		return _Val;
	}

	internal unsafe static sbyte* GetSbytePointerValue(sbyte* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static void ReleaseEeBuffer(std.ee* self)
	{
		ulong value = (ulong)(*(long*)self);
		if (value != 0)
		{
			DeleteEeBlock(value);
		}
	}

	internal unsafe static sbyte** GetSbytePointerArgument(sbyte** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.eq* InitEqFromModules(std.eq* self, HINSTANCE__** modules, std._Container_base0* container)
	{
		InitEoFromModules((std.eo*)self, modules, container);
		return self;
	}

	/// <summary>
	/// DestroyStackWalkerRecord always runs. The 48-byte object itself is freed only when bit 0 of flags is set, and the
	/// returned pointer must not be used after that.
	/// </summary>
	internal unsafe static void* DisposeStackWalker(QUARORIO.Diagnostics.StackWalker2Internal* self, uint flags)
	{
		DestroyStackWalkerRecord(self);
		if ((flags & 1u) != 0)
		{
			delete(self, 48uL);
		}
		return self;
	}

	/// <summary>
	/// Moves ownership: the source is cleared before the destination is set, so exactly one holder
	/// keeps the pointer. Any value already in self is overwritten without being released.
	/// </summary>
	internal unsafe static std.ex* MoveExceptionPointer(std.ex* self, std.ey* _Right)
	{
		long value = *(long*)_Right;
		*(long*)_Right = 0L;
		*(long*)self = value;
		return self;
	}

	internal unsafe static sbyte* FindSubstring(sbyte* _String, sbyte* _SubString)
	{
		return strstr(_String, _SubString);
	}

	internal unsafe static char** CastBstrToPointer(ATL.CComBSTR* self)
	{
		return (char**)self;
	}

	/// <summary>
	/// A null output pointer is rejected before anything is written. A null copy counts as failure
	/// only when the source was non-null, so copying an empty wrapper succeeds and writes null.
	/// </summary>
	internal unsafe static int CopyBstrToOut(ATL.CComBSTR* self, char** pbstr)
	{
		if (pbstr == null)
		{
			return -2147467261;
		}
		char* result;
		*(long*)pbstr = (long)(result = CopyBstr(self));
		if (result == null && *(long*)self != 0)
		{
			return -2147024882;
		}
		return 0;
	}

	/// <summary>
	/// Ownership passes to the caller. The wrapper is left null, so its own release will not free
	/// the returned string.
	/// </summary>
	internal unsafe static char* DetachBstr(ATL.CComBSTR* self)
	{
		long result = *(long*)self;
		*(long*)self = 0L;
		return (char*)result;
	}

	internal unsafe static std.cw* GetCwArgument(std.cw* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.dg* GetDgArgument(std.dg* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.dc* GetDcValue(std.dc* _Val)
	{
		return _Val;
	}

	internal unsafe static std.dg* GetDgReference(std.dg* _Arg)
	{
		return _Arg;
	}

	internal unsafe static sbyte** GetSbytePointerArg(sbyte** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.cw* GetCwValue(std.cw* _Val)
	{
		return _Val;
	}

	internal unsafe static void delete(void* pointer, void* place, g.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Same checks and return codes as SafeMemoryCopy, in the same order, so callers can use either
	/// one interchangeably.
	/// </summary>
	internal unsafe static int SafeMemoryMove(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
	{
		if (_SourceSize == 0)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	/// <summary>
	/// Turns the thread's last Win32 error into an HRESULT before passing it to AtlThrow. A value that
	/// is zero or negative as an int passes through unchanged. A positive code keeps its low 16
	/// bits under the 0x8007 prefix, for example 5 becomes 0x80070005.
	/// </summary>
	internal static void ThrowLastWin32Error()
	{
		uint dwErr;
		AtlThrow((int)(((int)(dwErr = GetLastError()) <= 0) ? dwErr : ((dwErr & 0xFFFFu) | 0x80070000u)));
	}

	internal unsafe static sbyte* GetFoBuffer(ATL.FormatOutput* self)
	{
		return (sbyte*)(*(long*)self);
	}

	internal unsafe static ATL.FormatPair* AssignStringWrapper(ATL.FormatPair* self, ATL.FormatPair* strSrc)
	{
		AssignNarrowString((ATL.FormatQueue*)self, (ATL.FormatQueue*)strSrc);
		return self;
	}

	internal unsafe static void ReleaseStringWrapper(ATL.FormatPair* self)
	{
		ReleaseStringData(*(long*)self - 24);
	}

	internal unsafe static ATL.FormatPair* InitStringWrapperFromManager(ATL.FormatPair* self)
	{
		ATL.IAtlStringMgr* string_mgr = GetDefaultStringManager();
		InitEmptyNarrowString((ATL.FormatQueue*)self, string_mgr);
		return self;
	}

	internal unsafe static sbyte* GetStringBufferMin(ATL.FormatQueue* self, int nMinBufferLength)
	{
		return PrepareWrite(self, nMinBufferLength);
	}

	internal unsafe static sbyte* GetFqBuffer(ATL.FormatQueue* self)
	{
		return (sbyte*)(*(long*)self);
	}

	internal unsafe static void ReleaseFqBuffer(ATL.FormatQueue* self)
	{
		ReleaseStringData(*(long*)self - 24);
	}

	internal static void ThrowInvalidStringOperation()
	{
		AtlThrow(-2147024882);
	}

	internal unsafe static void FreeNarrowIfNotFixed(sbyte* pBuff, sbyte* pszFixedBuffer, int nFixedBufferLength)
	{
		if (pBuff != pszFixedBuffer)
		{
			free(pBuff);
		}
	}

	internal unsafe static long GetTime64Value(long* _Time)
	{
		return _time64(_Time);
	}

	/// <summary>
	/// The stack text from GetStackText is passed alongside the unmanaged exception.
	/// </summary>
	internal unsafe static void ThrowProcessingException(QUARORIO.Diagnostics.ExceptionStack* stack, QUARORIO.Snippets.UnmanagedException* exception)
	{
		throw new QUARORIO.PrnService.Driver.Common.ProcessingException(exception, GetStackText(stack));
	}

	internal unsafe static void ThrowProcessingExceptionAlt(QUARORIO.Diagnostics.ExceptionStack* stack, QUARORIO.Snippets.UnmanagedException* exception)
	{
		throw new QUARORIO.PrnService.Driver.Common.ProcessingException(exception, GetStackText(stack));
	}

	/// <summary>
	/// The message is the native text with the stack text appended. A null pointer would fail
	/// inside the string constructor.
	/// </summary>
	internal unsafe static void ThrowWideProcessingException(QUARORIO.Diagnostics.ExceptionStack* stack, char* exception)
	{
		string stackText = GetStackText(stack);
		throw new QUARORIO.PrnService.Driver.Common.ProcessingException(new string(exception) + stackText);
	}

	internal unsafe static void ThrowNarrowProcessingException(QUARORIO.Diagnostics.ExceptionStack* stack, sbyte* exception)
	{
		string stackText = GetStackText(stack);
		throw new QUARORIO.PrnService.Driver.Common.ProcessingException(new string(exception) + stackText);
	}

	internal unsafe static ATL.AtlGuardNode* ResetGnPointer(ATL.AtlGuardNode* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal unsafe static ATL.GuardRecord* GetGrPointer(ATL.AtlGuardQueue* self)
	{
		return (ATL.GuardRecord*)(*(long*)self);
	}

	internal unsafe static IWrite* GetWritePointer(ATL.AtlGuardState* self)
	{
		return (IWrite*)(*(long*)self);
	}

	internal static uint GetMaxUintValue()
	{
		return uint.MaxValue;
	}

	internal unsafe static ATL.GuardLink* ResetGlPointer(ATL.GuardLink* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal unsafe static ATL.InterfaceHandle* GetIhPointer(ATL.AtlGuardToken* self)
	{
		return (ATL.InterfaceHandle*)(*(long*)self);
	}

	internal unsafe static void ReleaseInteropHandle(msclr.interop.details.ii* self)
	{
		Delete((void*)(*(long*)self));
	}

	internal unsafe static std.es* CastEtToEs(std.et* self)
	{
		return (std.es*)self;
	}

	internal unsafe static byte* CopyBytes(byte* _First, byte* _Last, byte* _Dest)
	{
		return _Copy_memmove(_First, _Last, _Dest);
	}

	internal unsafe static std.et* InitEtZeroArgs(std.et* self, std._Zero_then_variadic_args_t tag)
	{
		InitEmptyVector((std.ev*)self);
		return self;
	}

	internal unsafe static std.es* GetEsPointer(std.es* self)
	{
		return self;
	}

	/// <summary>
	/// Byte count equals element count here. The 4096-byte threshold and the null result for zero
	/// match the other allocators.
	/// </summary>
	internal unsafe static byte* AllocateByteBuffer(std.es* self, ulong _Count)
	{
		void* result;
		if (_Count >= 4096)
		{
			result = _Allocate_manually_vector_aligned(_Count);
		}
		else if (_Count != 0)
		{
			result = New(_Count);
		}
		else
		{
			result = null;
		}
		return (byte*)result;
	}

	internal unsafe static ulong GetEsMaxSize(std.es* allocator)
	{
		return ulong.MaxValue;
	}

	internal unsafe static std.es* CastEtToEsAlt(std.et* self)
	{
		return (std.es*)self;
	}

	internal unsafe static byte* GetBytePointer(byte* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static char* GetIoBuffer(ATL.io* self)
	{
		return (char*)(*(long*)self);
	}

	internal unsafe static std.cw* GetCwCopy(std.cw* _Val)
	{
		return _Val;
	}

	internal unsafe static void NoOpDgPair(std.dg* _Left, std.dg* _Right)
	{
	}

	internal unsafe static std.ex* MoveMeasurementException(std.ex* self, std.iw* _Right)
	{
		long value = *(long*)_Right;
		*(long*)_Right = 0L;
		*(long*)self = value;
		return self;
	}

	internal unsafe static _ACCEL_ArtificialDryingStruct* GetAccelDetailPointer(std.ji* self)
	{
		return (_ACCEL_ArtificialDryingStruct*)(*(long*)self);
	}

	/// <summary>
	/// Does nothing when null. Otherwise DestroyHeldRecords runs on the holder before the 532-byte block is
	/// deleted, and the holder itself is not cleared, so a second call would delete the same block
	/// again.
	/// </summary>
	internal unsafe static void ReleaseAccelDetailArray(std.ji* self)
	{
		if (*(long*)self != 0)
		{
			DestroyHeldRecords((std.jp*)self);
			delete((void*)(*(long*)self), 532uL);
		}
	}

	internal unsafe static _ACCEL_AccelDetailStruct* GetAccelDetailStructPointer(std.jj* self)
	{
		return (_ACCEL_AccelDetailStruct*)(*(long*)self);
	}

	internal unsafe static _ACCEL_AccelDetailStruct* GetAccelDetailStructAlt(std.jj* self)
	{
		return (_ACCEL_AccelDetailStruct*)(*(long*)self);
	}

	/// <summary>
	/// The size given to delete must match the record type: 1800 here, and 520, 1106476, 104, 2672
	/// and 1088 in the releases that follow.
	/// </summary>
	internal unsafe static void ReleaseAccelDetailStructs(std.jj* self)
	{
		if (*(long*)self != 0)
		{
			CastJrToJs((std.jr*)self);
			delete((void*)(*(long*)self), 1800uL);
		}
	}

	internal unsafe static _ACCEL_InformationStruct* GetAccelInformationPointer(std.jk* self)
	{
		return (_ACCEL_InformationStruct*)(*(long*)self);
	}

	internal unsafe static _ACCEL_InformationStruct* GetAccelInformationAlt(std.jk* self)
	{
		return (_ACCEL_InformationStruct*)(*(long*)self);
	}

	internal unsafe static void ReleaseAccelInformation(std.jk* self)
	{
		if (*(long*)self != 0)
		{
			CastJtToJu((std.jt*)self);
			delete((void*)(*(long*)self), 520uL);
		}
	}

	internal unsafe static _ACCEL_MeasurementStruct* GetAccelMeasurementPointer(std.jl* self)
	{
		return (_ACCEL_MeasurementStruct*)(*(long*)self);
	}

	internal unsafe static _ACCEL_MeasurementStruct* GetAccelMeasurementAlt(std.jl* self)
	{
		return (_ACCEL_MeasurementStruct*)(*(long*)self);
	}

	internal unsafe static void ReleaseAccelMeasurements(std.jl* self)
	{
		if (*(long*)self != 0)
		{
			CastJvToJw((std.jv*)self);
			delete((void*)(*(long*)self), 1106476uL);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasExtendedJobDesc(std.jm* self)
	{
		return *(long*)self != 0;
	}

	internal unsafe static QUARORIO.PrnService.Driver.Epson.ExtendedJobDesc* GetExtendedJobDesc(std.jm* self)
	{
		return (QUARORIO.PrnService.Driver.Epson.ExtendedJobDesc*)(*(long*)self);
	}

	internal unsafe static void ReleaseExtendedJobDesc(std.jm* self)
	{
		if (*(long*)self != 0)
		{
			CastJxToJy((std.jx*)self);
			delete((void*)(*(long*)self), 104uL);
		}
	}

	internal unsafe static _ACCEL_DocStruct* GetAccelDocPointer(std.jn* self)
	{
		return (_ACCEL_DocStruct*)(*(long*)self);
	}

	internal unsafe static _ACCEL_DocStruct* GetAccelDocAlt(std.jn* self)
	{
		return (_ACCEL_DocStruct*)(*(long*)self);
	}

	internal unsafe static void ReleaseAccelDocs(std.jn* self)
	{
		if (*(long*)self != 0)
		{
			CastJzToKa((std.jz*)self);
			delete((void*)(*(long*)self), 2672uL);
		}
	}

	internal unsafe static _ACCEL_JobStatusStruct* GetJobStatusPointer(std.jo* self)
	{
		return (_ACCEL_JobStatusStruct*)(*(long*)self);
	}

	internal unsafe static void ReleaseJobStatus(std.jo* self)
	{
		if (*(long*)self != 0)
		{
			CastKbToKc((std.kb*)self);
			delete((void*)(*(long*)self), 1088uL);
		}
	}

	internal unsafe static _ACCEL_ArtificialDryingStruct* IdentityDryingStruct(_ACCEL_ArtificialDryingStruct* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ji* IdentityAccelDetailArg(std.ji* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ji* IdentityAccelDetailRef(std.ji* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ji* IdentityAccelDetailPtr(std.ji* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Releases the owned 532-byte block, as ReleaseAccelDetailArray does, then frees the 8-byte
	/// holder itself only when bit 0 of flags is set.
	/// </summary>
	internal unsafe static void* DisposeAccelDetail(std.ji* self, uint flags)
	{
		if (*(long*)self != 0)
		{
			DestroyHeldRecords((std.jp*)self);
			delete((void*)(*(long*)self), 532uL);
		}
		if ((flags & 1u) != 0)
		{
			delete(self, 8uL);
		}
		return self;
	}

	internal unsafe static _ACCEL_ArtificialDryingStruct** IdentityDryingStructPointer(_ACCEL_ArtificialDryingStruct** _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.ji* IdentityAccelDetailValue(std.ji* _Val)
	{
		return _Val;
	}

	internal unsafe static std.jq* IdentityJqArg(std.jq* _Arg)
	{
		return _Arg;
	}

	internal unsafe static _ACCEL_ArtificialDryingStruct** IdentityDryingStructArg(_ACCEL_ArtificialDryingStruct** _Arg)
	{
		return _Arg;
	}

	internal unsafe static _ACCEL_ConvertMeasurementDataStruct* GetConvertMeasurementPointer(std.kf* self)
	{
		return (_ACCEL_ConvertMeasurementDataStruct*)(*(long*)self);
	}

	/// <summary>
	/// Deletes directly, with no cleanup call first. Null does nothing.
	/// </summary>
	internal unsafe static void ReleaseConvertMeasurement(std.kf* self)
	{
		ulong value = (ulong)(*(long*)self);
		if (value != 0)
		{
			delete((void*)value, 540uL);
		}
	}

	internal unsafe static void ReleasePrinterStatus(std.ke* self)
	{
		ulong value = (ulong)(*(long*)self);
		if (value != 0)
		{
			delete((void*)value, 1560uL);
		}
	}

	internal unsafe static QUARORIO.PrnService.Driver.Epson.ExtendedJobDesc* GetExtendedJobDescAlt(std.jm* self)
	{
		return (QUARORIO.PrnService.Driver.Epson.ExtendedJobDesc*)(*(long*)self);
	}

	/// <summary>
	/// The new pointer is stored before the old one is deleted. Passing the pointer that is already
	/// held would delete the live object, so callers must pass a different pointer or null.
	/// </summary>
	internal unsafe static void ReplaceMeasurementDeviceParams(std.kg* self, QUARORIO.PrnService.Driver.Epson.MeasurementDeviceParams* _Ptr)
	{
		QUARORIO.PrnService.Driver.Epson.MeasurementDeviceParams* previous = *(QUARORIO.PrnService.Driver.Epson.MeasurementDeviceParams**)self;
		*(long*)self = (long)_Ptr;
		if (previous != null)
		{
			delete(previous, 5uL);
		}
	}

	internal unsafe static QUARORIO.PrnService.Driver.Epson.MeasurementDeviceParams* GetMeasurementDeviceParams(std.kg* self)
	{
		return (QUARORIO.PrnService.Driver.Epson.MeasurementDeviceParams*)(*(long*)self);
	}

	internal unsafe static QUARORIO.PrnService.Driver.Epson.MeasurementDeviceParams* GetMeasurementDeviceParamsAlt(std.kg* self)
	{
		return (QUARORIO.PrnService.Driver.Epson.MeasurementDeviceParams*)(*(long*)self);
	}

	internal unsafe static void ReleaseMeasurementDeviceParams(std.kg* self)
	{
		ulong value = (ulong)(*(long*)self);
		if (value != 0)
		{
			delete((void*)value, 5uL);
		}
	}

	internal unsafe static _ACCEL_JobStatusStruct* GetJobStatusAlt(std.jo* self)
	{
		return (_ACCEL_JobStatusStruct*)(*(long*)self);
	}

	/// <summary>
	/// Each slot is 8 bytes, so position 3 is 24 bytes from the base. _Pos is not range-checked.
	/// </summary>
	internal unsafe static ATL.ay* GetIndexedPointer(std.kh* self, ulong _Pos)
	{
		return (ATL.ay*)(*(long*)self + (long)(_Pos * 8));
	}

	internal unsafe static void ClearIndexedStorage(std.kh* self)
	{
		FreeVectorStorage(self);
	}

	internal unsafe static std.jw* CastJvToJw(std.jv* self)
	{
		return (std.jw*)self;
	}

	internal unsafe static std.js* CastJrToJs(std.jr* self)
	{
		return (std.js*)self;
	}

	internal unsafe static std.ju* CastJtToJu(std.jt* self)
	{
		return (std.ju*)self;
	}

	internal unsafe static std.jy* CastJxToJy(std.jx* self)
	{
		return (std.jy*)self;
	}

	internal unsafe static std.ka* CastJzToKa(std.jz* self)
	{
		return (std.ka*)self;
	}

	internal unsafe static std.kc* CastKbToKc(std.kb* self)
	{
		return (std.kc*)self;
	}

	internal unsafe static std.jo* ResetJobStatusPointer(std.jo* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal unsafe static std.jn* ResetAccelDocPointer(std.jn* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal unsafe static std.kg* ResetMeasurementDevicePointer(std.kg* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal unsafe static std.jm* ResetExtendedJobDescPointer(std.jm* self)
	{
		*(long*)self = 0L;
		return self;
	}

	/// <summary>
	/// The self-check stops a record from being deleted while it is being moved onto itself. The
	/// old record is deleted only after the new pointer is stored, so self never points at freed
	/// memory. 1088 is the size passed to delete for this record type.
	/// </summary>
	internal unsafe static std.jo* MoveAssignJobStatus(std.jo* self, std.jo* _Right)
	{
		if (self != _Right)
		{
			_ACCEL_JobStatusStruct* previous = *(_ACCEL_JobStatusStruct**)self;
			_ACCEL_JobStatusStruct* moved = *(_ACCEL_JobStatusStruct**)_Right;
			*(long*)_Right = 0L;
			*(long*)self = (long)moved;
			if (previous != null)
			{
				delete(previous, 1088uL);
			}
		}
		return self;
	}

	/// <summary>
	/// Same order as MoveAssignJobStatus: the source is cleared, then self is stored, then the old
	/// record is freed with size 2672.
	/// </summary>
	internal unsafe static std.jn* MoveAssignAccelDoc(std.jn* self, std.jn* _Right)
	{
		if (self != _Right)
		{
			_ACCEL_DocStruct* previous = *(_ACCEL_DocStruct**)self;
			_ACCEL_DocStruct* moved = *(_ACCEL_DocStruct**)_Right;
			*(long*)_Right = 0L;
			*(long*)self = (long)moved;
			if (previous != null)
			{
				delete(previous, 2672uL);
			}
		}
		return self;
	}

	internal unsafe static std.jo* SetJobStatusPointer(std.jo* self, _ACCEL_JobStatusStruct* _Ptr)
	{
		*(long*)self = (long)_Ptr;
		return self;
	}

	/// <summary>
	/// Same move order, with record size 104.
	/// </summary>
	internal unsafe static std.jm* MoveAssignExtendedJobDesc(std.jm* self, std.jm* _Right)
	{
		if (self != _Right)
		{
			QUARORIO.PrnService.Driver.Epson.ExtendedJobDesc* previous = *(QUARORIO.PrnService.Driver.Epson.ExtendedJobDesc**)self;
			QUARORIO.PrnService.Driver.Epson.ExtendedJobDesc* moved = *(QUARORIO.PrnService.Driver.Epson.ExtendedJobDesc**)_Right;
			*(long*)_Right = 0L;
			*(long*)self = (long)moved;
			if (previous != null)
			{
				delete(previous, 104uL);
			}
		}
		return self;
	}

	/// <summary>
	/// Fixed 1024-byte destination. strncpy_s fails instead of truncating when _Count and the
	/// terminator do not fit.
	/// </summary>
	internal unsafe static int CopyNarrowBuffer1024(c.kd* _Destination, sbyte* _Source, ulong _Count)
	{
		return strncpy_s((sbyte*)_Destination, 1024uL, _Source, _Count);
	}

	internal unsafe static std.jn* SetAccelDocPointer(std.jn* self, _ACCEL_DocStruct* _Ptr)
	{
		*(long*)self = (long)_Ptr;
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsCxEqualToChars(std.cx* _Left, char* _Right)
	{
		return WideStringEqualsChars(_Left, _Right);
	}

	internal unsafe static _ACCEL_ConvertMeasurementDataStruct* GetConvertMeasurementData(std.kf* self)
	{
		return (_ACCEL_ConvertMeasurementDataStruct*)(*(long*)self);
	}

	internal unsafe static _ACCEL_PrinterStatusStruct* GetPrinterStatusPointer(std.ke* self)
	{
		return (_ACCEL_PrinterStatusStruct*)(*(long*)self);
	}

	internal unsafe static std.ke* SetPrinterStatusPointer(std.ke* self, _ACCEL_PrinterStatusStruct* _Ptr)
	{
		*(long*)self = (long)_Ptr;
		return self;
	}

	internal unsafe static std.jk* SetAccelInformationPointer(std.jk* self, _ACCEL_InformationStruct* _Ptr)
	{
		*(long*)self = (long)_Ptr;
		return self;
	}

	internal unsafe static std.jj* SetAccelDetailPointer(std.jj* self, _ACCEL_AccelDetailStruct* _Ptr)
	{
		*(long*)self = (long)_Ptr;
		return self;
	}

	internal unsafe static std.jl* SetAccelMeasurementPointer(std.jl* self, _ACCEL_MeasurementStruct* _Ptr)
	{
		*(long*)self = (long)_Ptr;
		return self;
	}

	internal unsafe static std.kf* SetConvertMeasurementPointer(std.kf* self, _ACCEL_ConvertMeasurementDataStruct* _Ptr)
	{
		*(long*)self = (long)_Ptr;
		return self;
	}

	/// <summary>
	/// Returns the old pointer without releasing it, so the caller takes ownership of it.
	/// </summary>
	internal unsafe static _ACCEL_MeasurementStruct* ExchangeMeasurementPointer(_ACCEL_MeasurementStruct** _Val, void** _New_val)
	{
		long previous = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (_ACCEL_MeasurementStruct*)previous;
	}

	/// <summary>
	/// Elements are 8 bytes each. The bound 2305843009213693951 is the largest count whose byte
	/// size, count * 8, still fits in a ulong. For example 600 elements are 4800 bytes and take the
	/// _Allocate_manually_vector_aligned path.
	/// </summary>
	internal unsafe static ATL.ay* AllocateStringArray(std.ki* self, ulong _Count)
	{
		if (_Count > 2305843009213693951L)
		{
			_Xlen_string();
		}
		ulong byteCount = _Count * 8;
		void* result;
		if (byteCount >= 4096)
		{
			result = _Allocate_manually_vector_aligned(byteCount);
		}
		else if (byteCount != 0)
		{
			result = New(byteCount);
		}
		else
		{
			result = null;
		}
		return (ATL.ay*)result;
	}

	internal unsafe static std.jx* InitJxFromJobDesc(std.jx* self, std._Zero_then_variadic_args_t tag, QUARORIO.PrnService.Driver.Epson.ExtendedJobDesc** _Args_0)
	{
		*(long*)self = *(long*)_Args_0;
		return self;
	}

	internal unsafe static _ACCEL_PrinterStatusStruct* GetPrinterStatusAlt(std.ke* self)
	{
		return (_ACCEL_PrinterStatusStruct*)(*(long*)self);
	}

	internal unsafe static std.jl* ResetAccelMeasurementPointer(std.jl* self)
	{
		*(long*)self = 0L;
		return self;
	}

	/// <summary>
	/// Same as the 1024 version, with a 38-byte destination.
	/// </summary>
	internal unsafe static int CopyNarrowBuffer38(c.kw* _Destination, sbyte* _Source, ulong _Count)
	{
		return strncpy_s((sbyte*)_Destination, 38uL, _Source, _Count);
	}

	internal unsafe static sbyte* OffsetSbytePointer(std.lf* self, ulong _Pos)
	{
		return (sbyte*)(*(long*)self + (long)_Pos);
	}

	internal unsafe static std.le* CopyLfToLe(std.lf* self, std.le* target)
	{
		*(long*)target = *(long*)self;
		return target;
	}

	internal unsafe static sbyte* GetLfPointer(std.lf* self)
	{
		return (sbyte*)(*(long*)self);
	}

	internal unsafe static std.lj* InitLjFromPointer(std.lj* self, sbyte* pointer, std._Container_base0* container)
	{
		*(long*)self = (long)pointer;
		return self;
	}

	internal static int GetEofValue()
	{
		return -1;
	}

	/// <summary>
	/// The end-of-stream marker -1 maps to 0, and every other value passes through unchanged.
	/// </summary>
	internal unsafe static int ConvertMetaToInt(int* _Meta)
	{
		int value;
		if ((value = *_Meta) == -1)
		{
			return 0;
		}
		return value;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreMetaEqual(int* _Left, int* _Right)
	{
		return *_Left == *_Right;
	}

	/// <summary>
	/// The cast through byte stops negative chars from being sign-extended and confused with -1.
	/// For example (sbyte)-1 gives 255.
	/// </summary>
	internal unsafe static int GetUnsignedCharValue(sbyte* _Ch)
	{
		return (byte)(*_Ch);
	}

	internal unsafe static sbyte GetMetaAsSbyte(int* _Meta)
	{
		return (sbyte)(*_Meta);
	}

	/// <summary>
	/// Mode bit 1 clear adds 4, bit 2 clear adds 2, bit 8 passes through, and bit 4 becomes 16. For
	/// example mode 0 gives 6 and mode 3 gives 0.
	/// </summary>
	internal static int ComputeOpenModeFlags(int _Mode)
	{
		int flags = 0;
		flags = ((((_Mode & 1) != 0) ? 0 : 4) | flags);
		if ((_Mode & 2) == 0)
		{
			flags |= 2;
		}
		if ((_Mode & 8) != 0)
		{
			flags |= 8;
		}
		if ((_Mode & 4) != 0)
		{
			flags |= 16;
		}
		return flags;
	}

	internal unsafe static std.dg* CastLrToDg(std.lr* self)
	{
		return (std.dg*)self;
	}

	internal unsafe static std.dg* CastLrToDgAlt(std.lr* self)
	{
		return (std.dg*)self;
	}

	internal unsafe static std.ls* GetLsValue(std.ls* _Val)
	{
		return _Val;
	}

	internal unsafe static void NoOpDgAssign(std.dg* _Left, std.dg* _Right)
	{
	}

	internal unsafe static void NoOpDgRange(sbyte* _First, sbyte* _Last, std.dg* _Al)
	{
	}

	internal unsafe static void ReleaseLtBuffer(std.lt* self)
	{
		ulong value = (ulong)(*(long*)self);
		if (value != 0)
		{
			DeleteLtBlock(value);
		}
	}

	internal unsafe static std.dg* GetDgValue(std.dg* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void NoOpLfRange(std.lf* self, sbyte* first, sbyte* last)
	{
	}

	internal unsafe static sbyte* GetSbyteArgument(sbyte* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void AssignSbyteChar(std.dg* allocator, sbyte* _Ptr, sbyte* value)
	{
		*_Ptr = *value;
	}

	internal unsafe static std.ex* MoveHpMeasurementException(std.ex* self, std.mb* _Right)
	{
		long value = *(long*)_Right;
		*(long*)_Right = 0L;
		*(long*)self = value;
		return self;
	}

	internal unsafe static QUARORIO.PrnService.Driver.HP.LFP.ChartToMeasure** GetChartToMeasureArgument(QUARORIO.PrnService.Driver.HP.LFP.ChartToMeasure** _Arg)
	{
		return _Arg;
	}
	/// <summary>
	/// operator new: a block of the given size from the native heap. A size that cannot be
	/// allocated throws OutOfMemoryException, as bad_alloc does.
	/// </summary>
	internal unsafe static void* New(ulong size)
	{
		if (size > (ulong)long.MaxValue)
		{
			throw new System.OutOfMemoryException();
		}
		return (void*)Marshal.AllocHGlobal((System.IntPtr)(long)size);
	}

	/// <summary>
	/// operator new[]: same as New.
	/// </summary>
	internal unsafe static void* Allocate(ulong size)
	{
		return New(size);
	}

	/// <summary>
	/// operator delete; null is ignored.
	/// </summary>
	internal unsafe static void Delete(void* pointer)
	{
		if (pointer != null)
		{
			Marshal.FreeHGlobal((System.IntPtr)pointer);
		}
	}

	/// <summary>
	/// Sized operator delete; the size is not needed to free the block.
	/// </summary>
	internal unsafe static void delete(void* pointer, ulong size)
	{
		Delete(pointer);
	}

	internal unsafe static void DeleteSized(void* pointer, ulong size)
	{
		Delete(pointer);
	}

	/// <summary>
	/// Whether User Account Control is switched on (EnableLUA in the system policies); false
	/// where the setting does not exist.
	/// </summary>
	internal static bool IsUACEnabled()
	{
		using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System"))
		{
			object value = key != null ? key.GetValue("EnableLUA") : null;
			return value is int && (int)value != 0;
		}
	}

	#region Runtime helpers
	// The ATL, C runtime and standard library helpers that the members above call.

	private unsafe static ATL.IAtlStringMgr* s_stringMgr;

	internal static _GUID ya;

	internal static readonly _GUID GUID_NULL;

	/// <summary>
	/// Raises the HRESULT as an exception.
	/// </summary>
	internal static void AtlThrow(int hr)
	{
		throw new COMException(null, hr);
	}

	/// <summary>
	/// Runs at module exit (see RegisterExitHandler): frees the default string manager.
	/// </summary>
	internal unsafe static void FreeDefaultStringManager()
	{
		if (s_stringMgr != null)
		{
			Delete(s_stringMgr);
			s_stringMgr = null;
		}
	}

	/// <summary>
	/// The module's default string manager, made on first use. Each string records it in its header.
	/// </summary>
	internal unsafe static ATL.IAtlStringMgr* GetDefaultStringManager()
	{
		if (s_stringMgr == null)
		{
			s_stringMgr = (ATL.IAtlStringMgr*)New(8uL);
			*(long*)s_stringMgr = 0L;
		}
		return s_stringMgr;
	}

	/// <summary>
	/// Releases the shared data of a _bstr_t (wide BSTR at 0, narrow copy at 8, reference count at
	/// 16); the last reference frees both strings and the 24-byte block.
	/// </summary>
	internal unsafe static void ReleaseBstrData(ulong data)
	{
		uint* refCount = (uint*)(data + 16);
		if (--(*refCount) == 0)
		{
			SysFreeString(*(char**)data);
			Delete(*(void**)(data + 8));
			Delete((void*)data);
		}
	}

	/// <summary>
	/// String resources of the module are not loaded here (FindResourceW finds no block), so no
	/// string image is found.
	/// </summary>
	internal unsafe static ATL.ATLSTRINGRESOURCEIMAGE* PickStringResourceImage(HINSTANCE__* hInstance, HRSRC__* hRsrc, uint id)
	{
		return _AtlGetStringResourceImage(hInstance, hRsrc, id);
	}

	/// <summary>
	/// New string data: a 24-byte header (string manager, length, allocated length, reference
	/// count 1), then room for allocLength characters of charSize bytes and the terminator. Returns
	/// the header address; a string points 24 bytes past it.
	/// </summary>
	private unsafe static long NewStringData(ATL.IAtlStringMgr* mgr, int length, int allocLength, int charSize)
	{
		long data = (long)New((ulong)(24 + (allocLength + 1) * charSize));
		*(long*)data = (long)mgr;
		((int*)data)[2] = length;
		((int*)data)[3] = allocLength;
		((long*)data)[2] = 1L;
		for (int i = 0; i < charSize; i++)
		{
			((byte*)(data + 24))[length * charSize + i] = 0;
		}
		return data;
	}

	/// <summary>
	/// Drops one reference to the string data; the last one frees it.
	/// </summary>
	internal unsafe static void ReleaseStringData(long data)
	{
		if (--((long*)data)[2] <= 0)
		{
			Delete((void*)data);
		}
	}

	/// <summary>
	/// Assignment shares the source data (one more reference) and releases the old data.
	/// </summary>
	private unsafe static void ShareStringData(long* self, long* source)
	{
		long newData = *source - 24;
		long oldData = *self - 24;
		if (newData != oldData)
		{
			((long*)newData)[2]++;
			*self = *source;
			ReleaseStringData(oldData);
		}
	}

	internal unsafe static void AssignWideString(ATL.BufferBlock* self, ATL.BufferBlock* strSrc)
	{
		ShareStringData((long*)self, (long*)strSrc);
	}

	internal unsafe static void AssignNarrowString(ATL.FormatQueue* self, ATL.FormatQueue* strSrc)
	{
		ShareStringData((long*)self, (long*)strSrc);
	}

	/// <summary>
	/// An empty wide string of the given manager.
	/// </summary>
	internal unsafe static void InitEmptyWideString(ATL.BufferBlock* self, ATL.IAtlStringMgr* stringMgr)
	{
		*(long*)self = NewStringData(stringMgr, 0, 0, 2) + 24;
	}

	/// <summary>
	/// An empty narrow string of the given manager.
	/// </summary>
	internal unsafe static void InitEmptyNarrowString(ATL.FormatQueue* self, ATL.IAtlStringMgr* stringMgr)
	{
		*(long*)self = NewStringData(stringMgr, 0, 0, 1) + 24;
	}

	/// <summary>
	/// A narrow string holding the text in the system ANSI code page.
	/// </summary>
	internal unsafe static ATL.FormatPair* FormatPairCtor(ATL.FormatPair* self, string text)
	{
		byte[] bytes = System.Text.Encoding.Default.GetBytes(text);
		long data = NewStringData(GetDefaultStringManager(), bytes.Length, bytes.Length, 1);
		Marshal.Copy(bytes, 0, (System.IntPtr)(data + 24), bytes.Length);
		*(long*)self = data + 24;
		return self;
	}

	/// <summary>
	/// The writable buffer of a narrow string with room for at least nMinBufferLength characters.
	/// Shared data or too small a buffer is first replaced by an own copy.
	/// </summary>
	internal unsafe static sbyte* PrepareWrite(ATL.FormatQueue* self, int nMinBufferLength)
	{
		long data = *(long*)self - 24;
		int length = ((int*)data)[2];
		if (((long*)data)[2] > 1 || ((int*)data)[3] < nMinBufferLength)
		{
			long copy = NewStringData(*(ATL.IAtlStringMgr**)data, length, System.Math.Max(nMinBufferLength, length), 1);
			memmove((void*)(copy + 24), (void*)(data + 24), (ulong)length);
			ReleaseStringData(data);
			*(long*)self = copy + 24;
		}
		return (sbyte*)(*(long*)self);
	}

	/// <summary>
	/// A wide string held by its character pointer: assignment replaces it by a copy of the source.
	/// </summary>
	internal unsafe static void AssignWideStringCopy(std.cx* self, std.cx* _Right)
	{
		if (self == _Right)
		{
			return;
		}
		char* source = *(char**)_Right;
		char* copy = null;
		if (source != null)
		{
			ulong length = 0uL;
			while (source[length] != '\0')
			{
				length++;
			}
			copy = (char*)New((length + 1) * 2);
			memmove(copy, source, (length + 1) * 2);
		}
		Delete(*(void**)self);
		*(char**)self = copy;
	}

	/// <summary>
	/// Whether the wide string equals the null-terminated characters.
	/// </summary>
	internal unsafe static bool WideStringEqualsChars(std.cx* _Left, char* _Right)
	{
		char* left = *(char**)_Left;
		if (left == null)
		{
			return _Right == null || *_Right == '\0';
		}
		ulong i = 0uL;
		while (left[i] == _Right[i])
		{
			if (left[i] == '\0')
			{
				return true;
			}
			i++;
		}
		return false;
	}

	/// <summary>
	/// A requested length beyond the container's maximum.
	/// </summary>
	internal static void _Xlen_string()
	{
		throw new System.ArgumentOutOfRangeException("_Count", "string too long");
	}

	/// <summary>
	/// Large blocks (4096 bytes and more) come from the same heap as small ones.
	/// </summary>
	internal unsafe static void* _Allocate_manually_vector_aligned(ulong _Bytes)
	{
		return New(_Bytes);
	}

	internal static unsafe void DeleteEeBlock(ulong block)
	{
		Delete((void*)block);
	}

	internal static unsafe void DeleteLtBlock(ulong block)
	{
		Delete((void*)block);
	}

	/// <summary>
	/// The iterator holds the position it is made from.
	/// </summary>
	internal unsafe static void InitEoFromModules(std.eo* self, HINSTANCE__** modules, std._Container_base0* container)
	{
		*(long*)self = (long)modules;
	}

	/// <summary>
	/// The stack walker's record is plain data: destroying it releases nothing; the caller frees
	/// the block.
	/// </summary>
	internal unsafe static void DestroyStackWalkerRecord(QUARORIO.Diagnostics.StackWalker2Internal* self)
	{
	}

	/// <summary>
	/// The held records are plain data: destroying them releases nothing; the caller frees the block.
	/// </summary>
	internal unsafe static void DestroyHeldRecords(std.jp* self)
	{
	}

	/// <summary>
	/// An empty vector: no storage.
	/// </summary>
	internal unsafe static void InitEmptyVector(std.ev* self)
	{
		*(long*)self = 0L;
	}

	/// <summary>
	/// Frees the vector's storage and leaves it empty.
	/// </summary>
	internal unsafe static void FreeVectorStorage(std.kh* self)
	{
		Delete(*(void**)self);
		*(long*)self = 0L;
	}

	/// <summary>
	/// Copies the bytes [_First, _Last) to _Dest and returns the end of the copy.
	/// </summary>
	internal unsafe static byte* _Copy_memmove(byte* _First, byte* _Last, byte* _Dest)
	{
		ulong count = (ulong)(_Last - _First);
		memmove(_Dest, _First, count);
		return _Dest + count;
	}

	/// <summary>
	/// The native stack record is not readable here; the text is the managed call stack of the
	/// place that raises the exception.
	/// </summary>
	internal unsafe static string GetStackText(QUARORIO.Diagnostics.ExceptionStack* stack)
	{
		return System.Environment.NewLine + new System.Diagnostics.StackTrace(2, false).ToString();
	}

	/// <summary>
	/// Copies at most _Count characters into a buffer of _SizeInBytes. A string that does not fit
	/// leaves the buffer empty and gives 34 (ERANGE); null pointers give 22 (EINVAL).
	/// </summary>
	internal unsafe static int strncpy_s(sbyte* _Destination, ulong _SizeInBytes, sbyte* _Source, ulong _Count)
	{
		if (_Destination == null || _SizeInBytes == 0uL)
		{
			return 22;
		}
		if (_Source == null)
		{
			*_Destination = 0;
			return 22;
		}
		ulong length = 0uL;
		while (length < _Count && _Source[length] != 0)
		{
			length++;
		}
		if (length >= _SizeInBytes)
		{
			*_Destination = 0;
			return 34;
		}
		memmove(_Destination, _Source, length);
		_Destination[length] = 0;
		return 0;
	}
	#endregion

	#region Device stand-ins
	// The native printer device layer (TCP, USB and Canon CPCA objects) is not part of this
	// build. Constructing one reports failure; the callers' finally blocks free the raw block.

	internal unsafe static QUARORIO.PrnService.Driver.Common.TcpUnmanagedStream* ConstructTcpUnmanagedStream(QUARORIO.PrnService.Driver.Common.TcpUnmanagedStream* place, sbyte* ip, int port)
	{
		throw new System.InvalidOperationException("Native TCP printer stream is not available.");
	}

	internal unsafe static QUARORIO.PrnService.Driver.Common.UsbDevice* ConstructUsbDevice(QUARORIO.PrnService.Driver.Common.UsbDevice* place, char* deviceName, QUARORIO.PrnService.Driver.Common.IDeviceApi* deviceApi)
	{
		throw new System.InvalidOperationException("Native USB printer device is not available.");
	}

	internal unsafe static QUARORIO.PrnService.Driver.Mimaki.MimakiUsbDevice* ConstructMimakiUsbDevice(QUARORIO.PrnService.Driver.Mimaki.MimakiUsbDevice* place, char* deviceName, QUARORIO.PrnService.Driver.Common.IDeviceApi* deviceApi)
	{
		throw new System.InvalidOperationException("Native Mimaki USB device is not available.");
	}

	internal unsafe static QUARORIO.PrnService.Driver.CanoniPF.CanonCpcaWrapper* ConstructCanonCpcaWrapper(QUARORIO.PrnService.Driver.CanoniPF.CanonCpcaWrapper* place)
	{
		throw new System.InvalidOperationException("Native Canon CPCA wrapper is not available.");
	}

	internal unsafe static QUARORIO.PrnService.Driver.Common.CachingUnmanagedStream* ConstructCachingUnmanagedStream(QUARORIO.PrnService.Driver.Common.CachingUnmanagedStream* place, QUARORIO.PrnShared.Api.IExecutionContextUnmanaged* ctx, QUARORIO.PrnShared.Api.IExclusiveUnmanagedStream* backend)
	{
		throw new System.InvalidOperationException("Native caching printer stream is not available.");
	}

	// The native DotProof pattern library (quarorio.PixelLib) is not part of this build either:
	// no pattern is ever made, so there is none to destroy or to read.
	internal unsafe static quarorio.PixelLib.DotProofPattern* DotProofPatternCtor(quarorio.PixelLib.DotProofPattern* place, sbyte* pattern)
	{
		throw new System.InvalidOperationException("Native DotProof pattern library is not available.");
	}

	internal unsafe static void DotProofPatternDtor(quarorio.PixelLib.DotProofPattern* pattern)
	{
	}

	internal unsafe static int DotProofPatternInColorCount(quarorio.PixelLib.DotProofPattern* pattern)
	{
		throw new System.InvalidOperationException("Native DotProof pattern library is not available.");
	}

	internal unsafe static int DotProofPatternOutColorCount(quarorio.PixelLib.DotProofPattern* pattern)
	{
		throw new System.InvalidOperationException("Native DotProof pattern library is not available.");
	}

	internal unsafe static int DotProofPatternGetThreshold(quarorio.PixelLib.DotProofPattern* pattern, int index)
	{
		throw new System.InvalidOperationException("Native DotProof pattern library is not available.");
	}

	// The native raster-to-printer-language converters are not part of this build either.
	internal unsafe static void InitEpR2PlRaster(QUARORIO.PrnService.Driver.Epson.EpR2PlRaster* r2pl, int width, int srcInkCount, int srcBitsPerPixel, int preScaleFactorX, int preScaleFactorY, int dstInkCount, int dstBitsPerPixel)
	{
		throw new System.InvalidOperationException("Native Epson raster converter is not available.");
	}

	internal unsafe static void InitRlR2PlRaster(QUARORIO.PrnService.Driver.Roland.RlR2PlRaster* r2pl, int width, int channelCount, int bitsPerPixel, int scaleX, int scaleY, int outChannels, int outBitDepth)
	{
		throw new System.InvalidOperationException("Native Roland raster converter is not available.");
	}

	internal unsafe static void SetRlR2PlRasterExtraPlaneMode(QUARORIO.PrnService.Driver.Roland.RlR2PlRaster* r2pl, QUARORIO.PrnService.Driver.Roland.RlExtraPlaneMode mode)
	{
		throw new System.InvalidOperationException("Native Roland raster converter is not available.");
	}

	internal unsafe static void InitRlR2PlRaster2(QUARORIO.PrnService.Driver.Roland.RlR2PlRaster2* r2pl, int width, int channelCount, int bitsPerPixel, int scaleX, int scaleY, int outChannels, int outBitDepth)
	{
		throw new System.InvalidOperationException("Native Roland raster converter is not available.");
	}

	internal unsafe static void SetRlR2PlRaster2ExtraPlaneMode(QUARORIO.PrnService.Driver.Roland.RlR2PlRaster2* r2pl, QUARORIO.PrnService.Driver.Roland.RlExtraPlaneMode mode)
	{
		throw new System.InvalidOperationException("Native Roland raster converter is not available.");
	}
	#endregion
}
