internal unsafe partial class Module1
{
    /// <summary>
    /// Placement form: ignores _Size and returns _Where unchanged, so an object built through it
    /// lives in storage the caller already owns, and nothing here allocates or records that
    /// storage.
    /// </summary>
    internal static void* @new(ulong _Size, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// Sizes are in bytes. A zero _SourceSize returns 0 before any pointer is checked, so null
    /// pointers with nothing to copy still succeed. Otherwise a null pointer gives 22 and a
    /// destination smaller than the source gives 34; each failure sets errno and calls
    /// _invalid_parameter_noinfo first. For example, _DestinationSize 8 and _SourceSize 10 returns
    /// 34 and copies nothing.
    /// </summary>
    internal static int memcpy_s(void* _Destination, ulong _DestinationSize, void* _Source, ulong _SourceSize)
    {
        if (_SourceSize == 0ul)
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

        // memmove rather than a plain copy, so overlapping source and destination ranges still
        // copy correctly.
        memmove(_Destination, _Source, _SourceSize);
        return 0;
    }

    internal static char* wmemmove(char* _S1, char* _S2, ulong _N)
    {
        // _N counts wide characters, two bytes each, so 5 characters move 10 bytes.
        return (char*)memmove(_S1, _S2, _N * 2ul);
    }

    internal static uint _AtlGetConversionACP()
    {
        // Always returns the fixed code-page identifier 3; no system lookup happens.
        return 3u;
    }

    /// <summary>
    /// Builds the exception in place by writing hr into its first four bytes, which is the only
    /// field this constructor sets.
    /// </summary>
    internal static ATL.CAtlException* CAtlExceptionCtor(ATL.CAtlException* i, int hr)
    {
        *(int*)i = hr;
        return i;
    }

    /// <summary>
    /// Maps a CRT errno to an HRESULT and passes it to AtlThrowImpl. 0 and 80 (STRUNCATE) go back unchanged.
    /// 12 (ENOMEM) gives E_OUTOFMEMORY, 22/34 (EINVAL/ERANGE) give E_INVALIDARG, and anything else
    /// gives E_FAIL. The later AtlThrowImpl calls in each case run only if the earlier one returns.
    /// </summary>
    internal static int AtlCrtErrorCheck(int nError)
    {
        switch (nError)
        {
            case 0:
            case 80:
            {
                return nError;
            }

            case 12:
            {
                AtlThrowImpl(-2147024882);
                return nError;
            }

            case 22:
            case 34:
            {
                AtlThrowImpl(-2147024809);
                AtlThrowImpl(-2147024882);
                return nError;
            }

            default:
            {
                AtlThrowImpl(-2147467259);
                AtlThrowImpl(-2147024809);
                AtlThrowImpl(-2147024882);
                return nError;
            }
        }
    }

    internal static void cfu(ATL.CComCriticalSection* i)
    {
    }

    /// <summary>
    /// Returns 0 when InitializeCriticalSectionEx succeeds. On a zero result it returns the last Win32 error as an HRESULT.
    /// </summary>
    internal static int CComCriticalSectionInit(ATL.CComCriticalSection* i)
    {
        int result = 0;
        if (InitializeCriticalSectionEx((_RTL_CRITICAL_SECTION*)i, 0u, 0u) == 0)
        {
            // Read at once, before any other call can overwrite the thread's last-error value.
            uint lastError = GetLastError();
            uint hresult;
            // A value that is zero or already negative as an int is passed through unchanged.
            if ((int)lastError <= 0)
            {
                hresult = lastError;
            }
            else
            {
                // Keeps the low 16 bits and tags them as a Win32-facility failure; for example,
                // error 5 becomes 0x80070005.
                hresult = ((lastError & 0xFFFFu) | 0x80070000u);
            }

            result = (int)hresult;
        }

        return result;
    }

    internal static ATL.ATLSTRINGRESOURCEIMAGE* AtlGetStringResourceImage(HINSTANCE__* hInstance, uint id)
    {
        // String resources are stored in blocks of 16 under resource type 6, so the block name is
        // (id >> 4) + 1 cast to a 16-bit integer resource name. For example, id 35 gives 35 >> 4 =
        // 2, so block 3 is searched.
        HRSRC__* resource = FindResourceW(hInstance, (char*)(ushort)((id >> 4) + 1u), (char*)6);
        if (resource == null)
        {
            // A missing block returns null, and _AtlGetStringResourceImage is not called.
            return (ATL.ATLSTRINGRESOURCEIMAGE*)null;
        }

        return _AtlGetStringResourceImage(hInstance, resource, id);
    }

    /// <summary>
    /// Returns a new, separately owned BSTR or null. A null source returns null without allocating.
    /// </summary>
    internal static char* CComBSTRCopy(ATL.CComBSTR* i)
    {
        char* bstr = *(char**)i;
        if (bstr == null)
        {
            return (char*)null;
        }

        // Copying by byte length keeps the stored length and any embedded null characters, which a
        // copy that stopped at the first null would drop.
        return SysAllocStringByteLen((sbyte*)*(char**)i, SysStringByteLen(bstr));
    }

    internal static bool CComBSTRNot(ATL.CComBSTR* i)
    {
        // True only when the held BSTR pointer is null; an allocated empty string counts as
        // present.
        return *(ulong*)i == 0ul;
    }

    internal static void CComBSTRDtor(ATL.CComBSTR* i)
    {
        // The field is not cleared afterwards, so the object must not be used again after this
        // call.
        SysFreeString(*(char**)i);
    }

    /// <summary>
    /// Registers ModuleExitHandler to run when the module shuts down.
    /// </summary>
    internal static void RegisterModuleExitHandler()
    {
        // Passes the handler's address as an unmanaged function pointer to _atexit_m.
        _atexit_m((delegate*<void>)(&ModuleExitHandler));
    }

    internal static void chs()
    {
    }

    internal static void CAtlStringMgrDtor(ATL.CAtlStringMgr* i)
    {
    }

    internal static long time(long* _Time)
    {
        // 64-bit time in seconds; when _Time is non-null, the same value is also stored there.
        return _time64(_Time);
    }

    internal static std.br* chx(std.br* i, std.br* A_0)
    {
        return i;
    }

    /// <summary>
    /// Compares only the first eight bytes of each object, so two iterators are equal exactly when
    /// they hold the same node pointer.
    /// </summary>
    internal static bool BnEquals(std.bn* i, std.bn* _Right)
    {
        return *(ulong*)i == *(ulong*)_Right;
    }

    internal static std.bu* BtDeref(std.bt* i)
    {
        // The first field is a node address, and the value sits 32 bytes into the node; that
        // address goes to dld.
        return dld(*(ulong*)i + 32ul);
    }

    internal static std.bt* BvEnd(std.bv* i, std.bt* n)
    {
        // The container's head pointer is read through dle and dlg, and its first field becomes
        // the end iterator's node.
        std.ck* ptr = dlg(dle((std.cu*)i));
        *(ulong*)n = *(ulong*)ptr;
        // _Adopt has an empty body, so handing it the container does not register the iterator
        // anywhere.
        _Adopt((std._Iterator_base0*)n, ptr);
        return n;
    }

    internal static ATL.bp* CStringCopyCtor(ATL.bp* i, ATL.bp* strSrc)
    {
        // The string object is handed to the simple-string copy constructor by cast, so the two
        // layouts must start the same.
        CSimpleStringCopyCtor((ATL.cc*)i, (ATL.cc*)strSrc);
        return i;
    }

    internal static void CStringDtor(ATL.bp* i)
    {
        CSimpleStringDtor((ATL.cc*)i);
    }

    internal static char* CSimpleStringGetString(ATL.cc* i)
    {
        // Returns the internal buffer without copying it; the pointer stays valid only while the
        // string is not changed or destroyed.
        return *(char**)i;
    }

    internal static void cin(std.ce* i)
    {
        cnk((std.cg._Bxty*)i);
    }

    internal static void cio(std.cf* i)
    {
        cnl((std.ci._Bxty*)i);
    }

    internal static std.cm* cip(std.cl* i)
    {
        return dlf((std.cu*)i);
    }

    internal static void ciq(std.cl* i)
    {
        // The head node pointer is read before the same container chain is walked again for the
        // dlh argument, and both go to cjz.
        std.cj* ptr = *(std.cj**)dlg(dle((std.cu*)i));
        cjz(dlh(dle((std.cu*)i)), ptr);
    }

    internal static std.bt* BvFind(std.bv* i, std.bt* n, std.bq* _Keyval)
    {
        // The container pointer is fetched only for _Adopt. The returned iterator holds whatever
        // node BvFindNode gives back for _Keyval.
        std.ck* ptr = dlg(dle((std.cu*)i));
        *(std.cj**)n = BvFindNode(i, _Keyval);
        _Adopt((std._Iterator_base0*)n, ptr);
        return n;
    }

    internal static bool CmLess(std.cm* i, std.bq* _Left, std.bq* _Right)
    {
        // The comparator object i is not read; the order comes entirely from BqLess.
        return BqLess(_Left, _Right);
    }

    internal static std.cw* cja(std.cl* i)
    {
        return dlh(dle((std.cu*)i));
    }

    /// <summary>
    /// Stores the node pointer as the iterator's only state. _Plist goes to the empty _Adopt.
    /// </summary>
    internal static std.cx* CxIteratorCtor(std.cx* i, std.cj* _Pnode, std.ck* _Plist)
    {
        *(std.cj**)i = _Pnode;
        _Adopt((std._Iterator_base0*)i, _Plist);
        return i;
    }

    /// <summary>
    /// Passes E_OUTOFMEMORY to AtlThrowImpl.
    /// </summary>
    internal static void ThrowMemoryException()
    {
        AtlThrowImpl(-2147024882);
    }

    internal static std.bq* cjt(std.bq* _Arg)
    {
        // Returns its argument unchanged, with no copy or conversion.
        return _Arg;
    }

    internal static std.bq* cju(std.bq* _Val)
    {
        return _Val;
    }

    internal static std.bq* cjv(std.bq* _Val)
    {
        return _Val;
    }

    internal static std.cn* cjw(std.cn* _Arg)
    {
        return _Arg;
    }

    internal static sbyte* cjx(sbyte* _Ptr)
    {
        return _Ptr;
    }

    internal static std.bu* cjy(std.bu* _Val)
    {
        return _Val;
    }

    internal static char* ckb(char* _Ptr)
    {
        return _Ptr;
    }

    internal static char** ckc(char** _Val)
    {
        return _Val;
    }

    internal static std.cg* ckd(std.cg* _Val)
    {
        return _Val;
    }

    internal static sbyte** cke(sbyte** _Val)
    {
        return _Val;
    }

    internal static std.cn* ckh(std.cn* _Arg)
    {
        return _Arg;
    }

    internal static std.co* cki(std.co* _Arg)
    {
        return _Arg;
    }

    internal static char** ckj(char** _Arg)
    {
        return _Arg;
    }

    internal static sbyte** ckk(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static std.cm* ckl(std.cm* _Arg)
    {
        return _Arg;
    }

    internal static std._Zero_then_variadic_args_t* ckm(std._Zero_then_variadic_args_t* _Arg)
    {
        return _Arg;
    }

    internal static sbyte* ckn(sbyte* _Arg)
    {
        return _Arg;
    }

    internal static std.cj** cko(std.cj** _Arg)
    {
        return _Arg;
    }

    internal static std.piecewise_construct_t* ckq(std.piecewise_construct_t* _Arg)
    {
        return _Arg;
    }

    internal static std.dc* ckr(std.dc* _Arg)
    {
        return _Arg;
    }

    internal static std.br* cks(std.br* _Arg)
    {
        return _Arg;
    }

    internal static std.bt* ckv(std.bt* _Arg)
    {
        return _Arg;
    }

    internal static bool* ckw(bool* _Arg)
    {
        return _Arg;
    }

    internal static std.bt* ckx(std.bt* _Arg)
    {
        return _Arg;
    }

    internal static void cky(std.cl* i, std.cj* _Pnode)
    {
        // Hands _Pnode to cjz along with the dlh result taken from the same container.
        cjz(dlh(dle((std.cu*)i)), _Pnode);
    }

    internal static char* _wctime(long* _Time)
    {
        // Converts the 64-bit time to a wide text string through _wctime64.
        return _wctime64(_Time);
    }

    internal static long clq(long* _Time)
    {
        return _time64(_Time);
    }

    internal static std.ci* clr(std.ci* _Val)
    {
        return _Val;
    }

    internal static std.cn* cls(std.cn* _Arg)
    {
        return _Arg;
    }

    internal static std.cg* clt(std.cg* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Empty, so every iterator constructor and lookup that calls it attaches nothing to its
    /// container.
    /// </summary>
    internal static void _Adopt(std._Iterator_base0* i, void* A_0)
    {
    }

    /// <summary>
    /// Address arithmetic only, two bytes per character: _Pos 3 gives the buffer start plus 6. The
    /// caller must keep _Pos within the string.
    /// </summary>
    internal static char* WideCharAt(std.gw* i, ulong _Pos)
    {
        return (char*)(*(ulong*)i + _Pos * 2ul);
    }

    internal static void GwDtor(std.gw* i)
    {
        GwTidy(i);
    }

    internal static bool GxNotEquals(std.gx* i, std.gx* _Right)
    {
        // Compares the stored pointers, not the handles they point to.
        return *(ulong*)i != *(ulong*)_Right;
    }

    internal static HINSTANCE__** GxDeref(std.gx* i)
    {
        return *(HINSTANCE__***)i;
    }

    internal static HINSTANCE__** ModuleHandleAt(std.gy* i, ulong _Pos)
    {
        // Eight bytes per handle: _Pos 2 gives the array start plus 16. Nothing checks the range.
        return (HINSTANCE__**)(*(ulong*)i + _Pos * 8ul);
    }

    /// <summary>
    /// The begin iterator is simply the first field, the array's data pointer, copied into n.
    /// </summary>
    internal static std.gz* GyBegin(std.gy* i, std.gz* n)
    {
        *(std.gx**)n = *(std.gx**)i;
        return n;
    }

    internal static void GyDtor(std.gy* i)
    {
        GyTidy(i);
    }

    internal static std.ha* cml(std.ha* i)
    {
        return i;
    }

    internal static byte* ByteAt(std.hb* i, ulong _Pos)
    {
        // One byte per element, so the result is the data pointer plus _Pos.
        return *(byte**)i + (nint)_Pos;
    }

    internal static void HbDtor(std.hb* i)
    {
        HbTidy(i);
    }

    internal static std.hc* cmp(std.hc* i)
    {
        return i;
    }

    /// <summary>
    /// The new pointer is stored before the old object is destroyed, so code running during that
    /// destruction already sees the new value. The old object is destroyed with StackWalker2InternalDtor and freed as 48
    /// bytes. Passing the current pointer would free the object still being held.
    /// </summary>
    internal static void StackWalkerPtrReset(std.hd* i, QUARORIO.Diagnostics.StackWalker2Internal* _Ptr)
    {
        QUARORIO.Diagnostics.StackWalker2Internal* ptr = *(QUARORIO.Diagnostics.StackWalker2Internal**)i;
        *(QUARORIO.Diagnostics.StackWalker2Internal**)i = _Ptr;
        // Passing null releases the held object and leaves the holder empty. When nothing was
        // held, nothing is destroyed or freed.
        if (ptr != null)
        {
            StackWalker2InternalDtor(ptr);
            delete(ptr, 48ul);
        }
    }

    internal static QUARORIO.Diagnostics.StackWalker2Internal* StackWalkerPtrGet(std.hd* i)
    {
        return *(QUARORIO.Diagnostics.StackWalker2Internal**)i;
    }

    internal static QUARORIO.Diagnostics.StackWalker2Internal* cms(std.hd* i)
    {
        return *(QUARORIO.Diagnostics.StackWalker2Internal**)i;
    }

    internal static void StackWalkerPtrDtor(std.hd* i)
    {
        // The slot is read once and not cleared, so the holder must not be reset or read after
        // this runs.
        ulong num = *(ulong*)i;
        if (num != 0ul)
        {
            QUARORIO.Diagnostics.StackWalker2Internal* ptr2 = (QUARORIO.Diagnostics.StackWalker2Internal*)num;
            StackWalker2InternalDtor(ptr2);
            delete(ptr2, 48ul);
        }
    }

    internal static std.bq* cmx(std.bq* i, std.bq* _Right)
    {
        // Returns i, so the assignment result can be chained.
        cnn(i, _Right);
        return i;
    }

    internal static std.cn* cnd(std.cn* i)
    {
        return i;
    }

    internal static void cnk(std.cg._Bxty* i)
    {
    }

    internal static void cnl(std.ci._Bxty* i)
    {
    }

    internal static ulong GetBoMaxSize(std.bo* i)
    {
        // A fixed limit, 2^63 - 1, independent of the object.
        return 9223372036854775807ul;
    }

    internal static std.ha* CastHeToHa(std.he* i)
    {
        return (std.ha*)i;
    }

    internal static void GyDestroyRange(std.gy* i, HINSTANCE__** _First, HINSTANCE__** _Last)
    {
    }

    internal static HINSTANCE__** AllocateModuleHandles(std.ha* i, ulong _Count)
    {
        ulong num = _Count * 8ul;
        if (2305843009213693951ul < _Count)
        {
            num = ulong.MaxValue;
        }
        else if (num < 4096ul)
        {
            return (HINSTANCE__**)(num != 0ul ? @new(num) : null);
        }

        return (HINSTANCE__**)AllocateLargeBlock(num);
    }

    internal static ulong GetBqMaxSize(std.bq* i)
    {
        // A fixed limit, 2^63 - 2, independent of the object.
        return 9223372036854775806ul;
    }

    internal static char* AllocateWideCharBuffer(std.cn* i, ulong _Count)
    {
        ulong num = _Count * 2ul;
        if (9223372036854775807ul < _Count)
        {
            num = ulong.MaxValue;
        }
        else if (num < 4096ul)
        {
            return (char*)(num != 0ul ? @new(num) : null);
        }

        return (char*)AllocateLargeBlock(num);
    }

    internal static std.hd* StackWalkerPtrCtor(std.hd* i)
    {
        *(ulong*)i = 0ul;
        return i;
    }

    internal static int wcsncpy_s(a.hf* _Destination, char* _Source, ulong _Count)
    {
        // Treats the destination as a buffer of 2048 wide characters. _Count limits how many
        // characters are copied from _Source.
        return wcsncpy_s((char*)_Destination, 2048ul, _Source, _Count);
    }

    internal static int wcscpy_s(a.hf* _Destination, char* _Source)
    {
        // Uses the same fixed capacity of 2048 wide characters, so a longer source fails in
        // wcscpy_s instead of being written past that size.
        return wcscpy_s((char*)_Destination, 2048ul, _Source);
    }

    internal static bool GuidEquals(_GUID* guidOne, _GUID* guidOther)
    {
        int equal;
        // IsEqualGUID returns a nonzero integer for a match, and that is narrowed here to a bool.
        if (IsEqualGUID(guidOne, guidOther) == 0)
        {
            equal = 0;
        }
        else
        {
            equal = 1;
        }

        return equal != 0;
    }

    internal static bool GuidNotEquals(_GUID* guidOne, _GUID* guidOther)
    {
        int equal;
        if (IsEqualGUID(guidOne, guidOther) == 0)
        {
            equal = 0;
        }
        else
        {
            equal = 1;
        }

        // True only when IsEqualGUID reported no match.
        return (byte)equal == 0;
    }

    internal static char* W2BSTR(char* lp)
    {
        // The returned BSTR belongs to the caller and is released with SysFreeString.
        return SysAllocString(lp);
    }

    internal static ATL.CComBSTR* CComBSTRCtor(ATL.CComBSTR* i)
    {
        *(ulong*)i = 0ul;
        return i;
    }

    internal static uint CComBSTRLength(ATL.CComBSTR* i)
    {
        // Length in characters, not bytes; a null BSTR gives 0.
        return SysStringLen(*(char**)i);
    }

    internal static char* CComBSTRToBSTR(ATL.CComBSTR* i)
    {
        // No copy is made: ownership stays with the CComBSTR, and the pointer dies with it.
        return *(char**)i;
    }

    internal static char** CComBSTRAddressOf(ATL.CComBSTR* i)
    {
        // Exposes the slot for out-parameters. Writing through it replaces the held pointer
        // directly, and nothing frees the previous string.
        return (char**)i;
    }

    internal static int CComBSTRCopyTo(ATL.CComBSTR* i, char** pbstr)
    {
        // A null out-pointer returns E_POINTER before anything is copied.
        if (pbstr == null)
        {
            return -2147467261;
        }

        char* ptr = CComBSTRCopy(i);
        *(ulong*)pbstr = (ulong)ptr;
        if (ptr == null)
        {
            // A null copy of a non-null source means allocation failed, giving E_OUTOFMEMORY. A
            // null source returns 0 with a null out-value.
            if (*(ulong*)i != 0ul)
            {
                return -2147024882;
            }
        }

        return 0;
    }

    internal static char* CComBSTRDetach(ATL.CComBSTR* i)
    {
        // The caller takes ownership of the returned string. The holder is left null, so its
        // destructor will not free it.
        ulong num = *(ulong*)i;
        *(ulong*)i = 0ul;
        return (char*)num;
    }

    /// <summary>
    /// Nulling after the free keeps a later CComBSTRDtor or CComBSTREmpty from freeing the same string twice.
    /// </summary>
    internal static void CComBSTREmpty(ATL.CComBSTR* i)
    {
        SysFreeString(*(char**)i);
        *(ulong*)i = 0ul;
    }

    internal static bool IsGMGImageToolPtrNull(ATL.ib* i)
    {
        // Reads only the first pointer field of the smart-pointer object.
        return *(IGMGImageTool***)i == null;
    }

    internal static ATL.ic* GMGImageToolPtrArrow(ATL.ib* i)
    {
        return *(ATL.ic**)i;
    }

    internal static IGMGImageTool* GetGMGImageTool(ATL.ib* i)
    {
        return *(IGMGImageTool**)i;
    }

    internal static ATL.hy* cph(ATL.hy* i)
    {
        *(ulong*)i = 0ul;
        return i;
    }

    internal static ATL.bp* CStringCtor(ATL.bp* i)
    {
        // Binds the new string to the process-wide default string manager, which then serves its
        // allocations.
        ATL.IAtlStringMgr* ptr = GetDefaultManager();
        CSimpleStringCtor((ATL.cc*)i, ptr);
        return i;
    }

    internal static int GetTypeInfoCount(DbUpdatesCollector* i, uint* pctinfo)
    {
        // The count is set to 0 when there is somewhere to write it, but the call still returns
        // E_NOTIMPL.
        if (pctinfo != null)
        {
            *(int*)pctinfo = 0;
        }

        return -2147467263;
    }

    internal static int GetTypeInfo(DbUpdatesCollector* i, uint iTInfo, uint lcid, ITypeInfo** ppTInfo)
    {
        // Returns E_NOTIMPL and leaves *ppTInfo untouched, so callers must not read it afterwards.
        return -2147467263;
    }

    internal static int GetIDsOfNames(DbUpdatesCollector* i, _GUID* riid, char** rgszNames, uint cNames, uint lcid, int* rgDispId)
    {
        // Returns E_NOTIMPL and fills no entries of rgDispId.
        return -2147467263;
    }

    internal static CFileParamData* cqq(CFileParamData* _Arg)
    {
        return _Arg;
    }

    internal static CFileParamData* cqr(CFileParamData* _Ptr)
    {
        return _Ptr;
    }

    internal static CFileParamData* cqs(CFileParamData* _Arg)
    {
        return _Arg;
    }

    internal static CFileParamData* cqt(CFileParamData* _Arg)
    {
        return _Arg;
    }

    internal static CFileParamData* cqu(CFileParamData* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Converts GetLastError to an HRESULT by the same rule as CComCriticalSectionInit and passes it to AtlThrowImpl.
    /// </summary>
    internal static void AtlThrowLastWin32()
    {
        uint lastError = GetLastError();
        uint hresult;
        if ((int)lastError <= 0)
        {
            hresult = lastError;
        }
        else
        {
            hresult = ((lastError & 0xFFFFu) | 0x80070000u);
        }

        AtlThrowImpl((int)hresult);
    }

    internal static bool IsJobCreatorPtrNull(ATL.iv* i)
    {
        return *(IJobCreator***)i == null;
    }

    internal static ATL.iw* JobCreatorPtrArrow(ATL.iv* i)
    {
        return *(ATL.iw**)i;
    }

    internal static IJobCreator* GetJobCreator(ATL.iv* i)
    {
        return *(IJobCreator**)i;
    }

    internal static char* crg(ATL.ix* i)
    {
        return *(char**)i;
    }

    internal static void AtlConvFreeMemory(char* pBuff, char* pszFixedBuffer, int nFixedBufferLength)
    {
        // Only a heap buffer is released; a result that still points at the caller's fixed buffer
        // is left alone.
        if (pBuff != pszFixedBuffer)
        {
            free(pBuff);
        }
    }

    internal static int GetFormattedLength(char* pszFormat, sbyte* args)
    {
        // With a null buffer and zero size, the CRT formats nothing and returns the number of
        // characters the output would need.
        int charCount = __stdio_common_vswprintf(*(ulong*)__local_stdio_printf_options() | 6ul, null, 0ul, pszFormat, null, args);
        int result;
        // A negative CRT result, meaning a formatting error, is reported as -1.
        if (charCount >= 0)
        {
            result = charCount;
        }
        else
        {
            result = -1;
        }

        return result;
    }

    internal static sbyte* strstr(sbyte* _String, sbyte* _SubString)
    {
        return egl(_String, _SubString);
    }

    internal static uint FormatMessage(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, char* lpBuffer, uint nSize, sbyte** Arguments)
    {
        return FormatMessageW(dwFlags, lpSource, dwMessageId, dwLanguageId, lpBuffer, nSize, Arguments);
    }

    internal static int GetFileStatus(sbyte* _FileName, stat* _Stat)
    {
        // The stat buffer is passed as the _stat64i32 layout, so the two must match.
        return _stat64i32(_FileName, (_stat64i32*)_Stat);
    }

    internal static int CComBSTRAssignFrom(ATL.CComBSTR* i, ATL.CComBSTR* bstrSrc)
    {
        // Passes the source's raw BSTR pointer, so CComBSTRAssignBSTR decides how it is copied.
        return CComBSTRAssignBSTR(i, *(char**)bstrSrc);
    }

    internal static InternalService** csd(InternalService** _Arg)
    {
        return _Arg;
    }

    internal static std._Ref_count_base** cse(std._Ref_count_base** _Arg)
    {
        return _Arg;
    }

    internal static QUARORIO.Diagnostics.TraceSettings* GetTraceSettings()
    {
        return GetTraceSettingsInstance();
    }

    /// <summary>
    /// Allocates 72 bytes and builds the settings in place. If TraceSettingsCtor throws, constructed stays false
    /// and the finally block frees the raw memory. A null allocation returns null without calling
    /// TraceSettingsCtor.
    /// </summary>
    internal static QUARORIO.Diagnostics.TraceSettings* NewTraceSettings()
    {
        void* ptr = @new(72ul);
        bool constructed = false;
        QUARORIO.Diagnostics.TraceSettings* result;
        try
        {
            if (ptr != null)
            {
                result = TraceSettingsCtor((QUARORIO.Diagnostics.TraceSettings*)ptr);
                constructed = true;
            }
            else
            {
                result = null;
                // Marked as constructed on the null path too, so the finally block skips delete
                // when no memory was obtained.
                constructed = true;
            }
        }
        finally
        {
            if (constructed == false)
            {
                delete(ptr, 72ul);
            }
        }

        return result;
    }

    internal static void TraceSettingsDtor(QUARORIO.Diagnostics.TraceSettings* i)
    {
        // TraceSettings is torn down through its settings-base destructor via a cast, which
        // requires the base to sit at offset 0.
        ApplicationSettingsBaseDtor((QUARORIO.Snippets.ApplicationSettingsBase*)i);
    }

    internal static void DebugLogDtor(QUARORIO.Diagnostics.DebugLog* i)
    {
        // Same pattern as TraceSettingsDtor, with the log-sink destructor.
        LogSinkDtor((QUARORIO.Diagnostics.ILogSink*)i);
    }

    internal static std.co* ctc(std.co* _Arg)
    {
        return _Arg;
    }

    internal static ATL.CComBSTR* CComBSTRMoveAssign(ATL.CComBSTR* i, ATL.CComBSTR* src)
    {
        char* bstr = *(char**)i;
        // Moving a string onto itself changes nothing. Otherwise the old string is freed first,
        // then the pointer is taken and src is nulled so only one owner frees it.
        if (bstr != *(char**)src)
        {
            SysFreeString(bstr);
            *(ulong*)i = *(ulong*)src;
            *(ulong*)src = 0ul;
        }

        return i;
    }

    internal static void ctk(std.jn* i)
    {
        // Same head-then-allocator sequence as ciq, here through dof, dog and doh, ending in cua.
        std.jq* ptr = *(std.jq**)dog(dof((std.js*)i));
        cua(doh(dof((std.js*)i)), ptr);
    }

    internal static std.jr* JmEnd(std.jm* i, std.jr* n)
    {
        // Same as BvEnd: the end iterator holds the head node taken from the container.
        std.jp* ptr = dog(dof((std.js*)i));
        *(std.jn**)n = *(std.jn**)ptr;
        _Adopt((std._Iterator_base0*)n, ptr);
        return n;
    }

    internal static bool JjNotEquals(std.jj* i, std.jj* _Right)
    {
        // Compares only the stored pointers.
        return *(std.jm***)i != *(std.jm***)_Right;
    }

    internal static std.ju* ctq(std.jn* i)
    {
        return doh(dof((std.js*)i));
    }

    internal static std.jv* JvIteratorCtor(std.jv* i, std.jq* _Pnode, std.jp* _Plist)
    {
        *(std.jq**)i = _Pnode;
        _Adopt((std._Iterator_base0*)i, _Plist);
        return i;
    }

    internal static std.jk* cub(std.jk* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Bit 0 of A_0 decides whether the 40-byte storage is also freed after JkDtor. The pointer is
    /// returned either way and must not be used when the bit was set.
    /// </summary>
    internal static void* DisposeJk(std.jk* i, uint A_0)
    {
        JkDtor(i);
        if ((A_0 & 1u) != 0u)
        {
            delete(i, 40ul);
        }

        return i;
    }

    internal static a.av* cud(a.av* _Arg)
    {
        return _Arg;
    }

    internal static WfFileFilterType* cue(WfFileFilterType* _Arg)
    {
        return _Arg;
    }

    internal static a.au* cuf(a.au* _Arg)
    {
        return _Arg;
    }

    internal static a.hx* cug(a.hx* _Arg)
    {
        return _Arg;
    }

    internal static std.jo* cuh(std.jo* _Arg)
    {
        return _Arg;
    }

    internal static std.jq** cui(std.jq** _Arg)
    {
        return _Arg;
    }

    internal static std.jk* cuk(std.jk* _Arg)
    {
        return _Arg;
    }

    internal static std.jo* cun(std.jn* i)
    {
        // Returns the dov result for the container viewed as std.js.
        return dov((std.js*)i);
    }

    internal static void cuo(std.jn* i, std.jq* _Pnode)
    {
        cua(doh(dof((std.js*)i)), _Pnode);
    }

    internal static bool JoLess(std.jo* i, std.bo* _Left, std.bo* _Right)
    {
        // The comparator object is not read; BoLess alone sets the order.
        return BoLess(_Left, _Right);
    }

    internal static std.jr* cuv(std.jr* _Arg)
    {
        return _Arg;
    }

    internal static std.jr* cuw(std.jr* _Arg)
    {
        return _Arg;
    }

    internal static bool HjNotEquals(std.hj* i, std.hj* _Right)
    {
        return *(std.hm***)i != *(std.hm***)_Right;
    }

    internal static std.hj* cvf(std.hj* i)
    {
        // Calls cvj on the object viewed as std.hm, then returns the same pointer.
        cvj((std.hm*)i);
        return i;
    }

    internal static void cvg(std.hp* i)
    {
        // Same head-then-allocator sequence, with dpb, dpc and dpd, ending in cvu.
        std.hn* ptr = *(std.hn**)dpc(dpb((std.ht*)i));
        cvu(dpd(dpb((std.ht*)i)), ptr);
    }

    internal static std.hm* HmIteratorCtor(std.hm* i, std.hn* _Pnode, std.ho* _Plist)
    {
        *(std.hn**)i = _Pnode;
        _Adopt((std._Iterator_base0*)i, _Plist);
        return i;
    }

    internal static std.hv* cvo(std.hp* i)
    {
        return dpd(dpb((std.ht*)i));
    }

    internal static std.hs* cvv(std.hs* _Arg)
    {
        return _Arg;
    }

    internal static std.hn** cvw(std.hn** _Arg)
    {
        return _Arg;
    }

    internal static bool CComBSTREquals(ATL.CComBSTR* i, ATL.CComBSTR* bstrSrc)
    {
        // VarBstrCmp returns 1 for equal strings. The values 1024 and 0 are passed as its locale
        // and flags, and any other result, including an error code, gives false.
        return VarBstrCmp(*(char**)i, *(char**)bstrSrc, 1024u, 0u) == 1;
    }

    internal static bool StandbyTakeOverDelegate(string argument)
    {
        // Returns true for every argument, including null.
        return true;
    }

    internal static ATL.CComBSTR* CComBSTRMoveCtor(ATL.CComBSTR* i, ATL.CComBSTR* src)
    {
        *(ulong*)i = *(ulong*)src;
        *(ulong*)src = 0ul;
        return i;
    }

    internal static void AddTraceBookFromSettings(QUARORIO.Diagnostics.TraceSettings* i, char* name)
    {
        // The level is looked up by name in the settings, then the same name is registered with
        // that level.
        int level = GetTraceLevel(i, name);
        AddTraceBook(name, level);
    }

    internal static bool IsDbForZReportPtrNull(ATL.kn* i)
    {
        // Reads only the first pointer field of the smart-pointer object.
        return *(IDbForZReport***)i == null;
    }

    internal static ATL.ko* DbForZReportPtrArrow(ATL.kn* i)
    {
        return *(ATL.ko**)i;
    }

    internal static ATL.kk* cww(ATL.kk* i)
    {
        *(ulong*)i = 0ul;
        return i;
    }

    internal static bool IsDbForHfToolsPtrNull(ATL.kp* i)
    {
        return *(IDbForHfTools***)i == null;
    }

    internal static IDbForHfTools* GetDbForHfTools(ATL.kp* i)
    {
        return *(IDbForHfTools**)i;
    }

    internal static ATL.kj* cxb(ATL.kj* i)
    {
        *(ulong*)i = 0ul;
        return i;
    }

    internal static bool IsDbPostActionPtrNull(ATL.kq* i)
    {
        return *(IDbPostAction***)i == null;
    }

    internal static IDbPostAction* GetDbPostAction(ATL.kq* i)
    {
        return *(IDbPostAction**)i;
    }

    internal static ATL.ki* cxi(ATL.ki* i)
    {
        *(ulong*)i = 0ul;
        return i;
    }

    internal static bool IsDbTypesForComPtrNull(ATL.kr* i)
    {
        return *(IDbTypesForCom***)i == null;
    }

    internal static ATL.ks* DbTypesForComPtrArrow(ATL.kr* i)
    {
        return *(ATL.ks**)i;
    }

    internal static IDbTypesForCom* GetDbTypesForCom(ATL.kr* i)
    {
        return *(IDbTypesForCom**)i;
    }

    internal static bool IsDbHotFolder2PtrNull(ATL.jc* i)
    {
        return *(IDbHotFolder2***)i == null;
    }

    internal static ATL.kt* DbHotFolder2PtrArrow(ATL.jc* i)
    {
        return *(ATL.kt**)i;
    }

    internal static IDbHotFolder2* GetDbHotFolder2(ATL.jc* i)
    {
        return *(IDbHotFolder2**)i;
    }

    internal static bool IsDbForWorkflowPtrNull(ATL.jd* i)
    {
        return *(IDbForWorkflow***)i == null;
    }

    internal static ATL.ku* DbForWorkflowPtrArrow(ATL.jd* i)
    {
        return *(ATL.ku**)i;
    }

    internal static IDbForWorkflow* GetDbForWorkflow(ATL.jd* i)
    {
        return *(IDbForWorkflow**)i;
    }

    internal static ATL.km* cxn(ATL.km* i)
    {
        *(ulong*)i = 0ul;
        return i;
    }

    internal static ATL.jb* csa(ATL.jb* i)
    {
        *(ulong*)i = 0ul;
        return i;
    }

    internal static std.hs* cyd(std.hp* i)
    {
        // Returns the egz result for the container viewed as std.ht.
        return egz((std.ht*)i);
    }

    internal static void cye(std.hl* i, std._Not_a_node_tag A_0)
    {
    }

    internal static QUARORIO.Types.Observer** cyg(QUARORIO.Types.Observer** _Arg)
    {
        return _Arg;
    }

    internal static std.hj* cyi(std.hj* _Arg)
    {
        return _Arg;
    }

    internal static std.hj* cyj(std.hj* _Arg)
    {
        return _Arg;
    }

    internal static void cyl(std.hp* i, std.hn* _Pnode)
    {
        // Hands _Pnode to cvu along with the dpd result from the same container.
        cvu(dpd(dpb((std.ht*)i)), _Pnode);
    }

    internal static bool CComBSTRNotEqualsNull(ATL.CComBSTR* i, int nNull)
    {
        // The result depends only on the held pointer; nNull does not change it.
        return *(ulong*)i != 0ul;
    }

    internal static bool CComBSTREqualsNull(ATL.CComBSTR* i, int nNull)
    {
        return *(ulong*)i == 0ul;
    }

    internal static std.jk* JrDeref(std.jr* i)
    {
        // As in BtDeref, the value starts 32 bytes into the node, and that address goes to dpy.
        return dpy(*(ulong*)i + 32ul);
    }

    internal static std.jr* JmFind(std.jm* i, std.jr* n, std.bo* _Keyval)
    {
        std.jp* ptr = dog(dof((std.js*)i));
        *(std.jn**)n = JmFindNode(i, _Keyval);
        _Adopt((std._Iterator_base0*)n, ptr);
        return n;
    }

    internal static std.kv* cyu(std.kv* _Val)
    {
        return _Val;
    }

    internal static FileFilterElement* cyv(FileFilterElement* _Arg)
    {
        return _Arg;
    }

    internal static FileFilterElement* cyw(FileFilterElement* _Arg)
    {
        return _Arg;
    }

    internal static FileFilterElement* cyx(FileFilterElement* _Ptr)
    {
        return _Ptr;
    }

    internal static FileFilterElement* cyy(FileFilterElement* _Arg)
    {
        return _Arg;
    }

    internal static std.bo* cyz(std.bo* _Val)
    {
        return _Val;
    }

    internal static std.bo* cza(std.bo* _Val)
    {
        return _Val;
    }

    internal static std.bo* czb(std.bo* _Arg)
    {
        return _Arg;
    }

    internal static std.co* czc(std.co* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same pattern as DisposeJk: bit 0 of A_0 frees the 40 bytes after FileFilterElementDtor.
    /// </summary>
    internal static void* DisposeFileFilterElement(FileFilterElement* i, uint A_0)
    {
        FileFilterElementDtor(i);
        if ((A_0 & 1u) != 0u)
        {
            delete(i, 40ul);
        }

        return i;
    }

    internal static ATL.ja* csb(ATL.ja* i)
    {
        *(ulong*)i = 0ul;
        return i;
    }

    internal static std.ia* czi(std.ia* _Val)
    {
        // Returns its argument unchanged.
        return _Val;
    }
}
