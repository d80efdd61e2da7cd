/*
 * Supports a mixed native and managed module in three ways. It tracks loading and unloading of the
 * native runtime across the process and app domains, using a shared counter and flags that decide
 * when language support is shut down. It keeps a load-failure message in a GC handle stored inside
 * a native struct, and it implements string operations over ATL CString buffers whose header sits
 * 16 bytes before the character pointer. It also exposes a native image collection as Image,
 * Album, ImageCollection and two enumerators, each owning a heap copy of a collection handle that
 * only Dispose releases; every indexer, CopyTo and Current call returns a new such object.
 */
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System;
using ATL;

internal partial class Module1 {
    /// <summary>
    /// Reports true when the recorded module reason is uint.MaxValue, or when the second reason
    /// field holds anything other than uint.MaxValue. Otherwise it is true for every reason except
    /// 0 and 1. Traced: dllmain reason 1 with the other field at uint.MaxValue gives false; dllmain
    /// reason 2 gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsProcessDetaching()
    {
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Ignores the cookie and always returns 0; the only side effect is a GC.KeepAlive call on a
    /// boxed constant.
    /// </summary>
    internal static unsafe int KeepAliveCookie(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when native startup is pending and not yet marked done. It is also true when
    /// default-domain startup is pending, not marked done, and the native startup state is still
    /// uninitialized. Both done flags are cleared again in OnProcessExit.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsStartupInProgress()
    {
        return (IsNativeStartupPending() && !NativeStartupDone)
            || (IsDefaultDomainStartupPending() && !DefaultDomainStartupDone && __native_startup_state == __enative_startup_state.__uninitialized);
    }

    /// <summary>
    /// Attempts gates HandleAppDomainUnload: while it is 0, that handler does nothing.
    /// </summary>
    internal static void ResetExitFlag()
    {
        Attempts = 0;
    }

    /// <summary>
    /// Clearing RetryCount re-arms HandleAppDomainUnload, whose Interlocked.Exchange lets only the
    /// first caller after each reset run the teardown.
    /// </summary>
    internal static void ResetAppExitFlag()
    {
        RetryCount = 0;
    }

    internal static void ClearPendingFlag()
    {
        IsRunning = false;
    }

    /// <summary>
    /// The four Reset*Progress methods each return one stored progress state to its default value,
    /// independently of the others.
    /// </summary>
    internal static void ResetPrimaryProgress()
    {
        NextState = default(b.Progress.State);
    }

    internal static void ResetSecondaryProgress()
    {
        PreviousState = default(b.Progress.State);
    }

    internal static void ResetTertiaryProgress()
    {
        LastState = default(b.Progress.State);
    }

    internal static void ResetQuaternaryProgress()
    {
        CurrentState = default(b.Progress.State);
    }

    /// <summary>
    /// The message is stored before the domain is initialized, so a throw from
    /// InitializeDefaultAppDomain is reported with this text when the message is read back through
    /// GetHandleTarget.
    /// </summary>
    internal static unsafe void OnInitAppDomainFailed(b.LanguageSupport* s)
    {
        SetHandleTarget((NativeHandle*)s, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultAppDomain();
    }

    [DebuggerStepThrough()]
    internal static unsafe void RegisterUnloadEvents(b.LanguageSupport* s)
    {
        // Replaces the stored failure text first, so a failure while registering the unload
        // handler is reported with this step's message rather than an earlier one.
        SetHandleTarget((NativeHandle*)s, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(HandleAppDomainUnload));
    }

    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callback, then clears the startup flags so IsStartupInProgress can report
    /// startup again. The runtime is shut down through _cexit only when CrtInitialized is set, and
    /// that flag is cleared right after, so a second call skips _cexit. The method always returns
    /// 0.
    /// </summary>
    internal static unsafe int OnProcessExit(void* cookie)
    {
        _exit_callback();
        NativeStartupDone = false;
        if (CrtInitialized)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            CrtInitialized = false;
        }
        DefaultDomainStartupDone = false;
        return 0;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod()]
    internal static void HandleAppDomainUnload(object source, EventArgs arguments)
    {
        // Runs only when Attempts is nonzero. The exchange sets RetryCount to 1 and proceeds only
        // if it was 0, so repeated unload events do nothing until ResetAppExitFlag clears it.
        if (Attempts != 0 && Interlocked.Exchange(ref RetryCount, 1) == 0)
        {
            // The decrement is compared to 0 before the callback runs, so only the caller that
            // takes InitializedCount from 1 to 0 shuts down language support; earlier unloads just
            // run the app exit callback.
            bool lastInstance = (0 == Interlocked.Decrement(ref InitializedCount));
            _app_exit_callback();
            if (lastInstance)
            {
                ShutdownLanguageSupport();
            }
        }
    }

    /// <summary>
    /// Undoes the InitializedCount increment made by InitializeNativeModule, using the same
    /// last-instance rule as HandleAppDomainUnload. Any exception during this cleanup is rethrown
    /// together with the original load failure, so neither error is lost.
    /// </summary>
    [DebuggerStepThrough()]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void ReleaseOnFailure(b.LanguageSupport* s, Exception innerException)
    {
        try {
            bool lastInstance = (0 == Interlocked.Decrement(ref InitializedCount));
            RunAppExitCallback();
            if (lastInstance)
            {
                ShutdownLanguageSupport();
            }
        }
        catch (Exception ex) {
            ThrowNestedModuleLoadException(innerException, ex);
        }
        catch {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough()]
    internal static unsafe void InitializeNativeModule(b.LanguageSupport* s)
    {
        // incremented records whether the counter was raised, so the catch blocks release it only
        // when there is something to undo.
        bool incremented = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try {
            // The generic load-failure text goes into the handle first; later steps may overwrite
            // it, and the catch blocks read back whatever text was stored last.
            SetHandleTarget((NativeHandle*)s, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The empty try with the work in finally is the constrained-region pattern: the
            // increment and the flag update run as a unit that a thread abort cannot split,
            // keeping InitializedCount and incremented consistent.
            try {
            }
            finally {
                Interlocked.Increment(ref InitializedCount);
                incremented = true;
            }
            InitializeLanguageSupport(s);
        }
        catch (Exception ex) {
            if (incremented)
            {
                ReleaseOnFailure(s, ex);
            }
            // After cleanup, the failure is rethrown as a module load exception that carries the
            // stored message and the caught exception as its cause.
            ThrowModuleLoadException(GetHandleTarget((NativeHandle*)s), ex);
        }
        catch {
            if (incremented)
            {
                ReleaseOnFailure(s, null);
            }
            ThrowModuleLoadException(GetHandleTarget((NativeHandle*)s), (Exception)null);
        }
    }

    /// <summary>
    /// CreateHandleHolder and FreeHandleHolder bracket the life of the GC handle kept in the
    /// struct's first four bytes. SetHandleTarget and GetHandleTarget may only be used between
    /// these two calls.
    /// </summary>
    internal static unsafe b.LanguageSupport* CreateHandleHolder(b.LanguageSupport* s)
    {
        AllocGCHandle((NativeHandle*)s);
        return s;
    }

    internal static unsafe void FreeHandleHolder(b.LanguageSupport* s)
    {
        FreeGCHandle((NativeHandle*)s);
    }

    [DebuggerStepThrough()]
    internal static unsafe NativeHandle* AllocGCHandle(NativeHandle* s)
    {
        // A handle with a null target is allocated; its value is written as a 32-bit int into the
        // first four bytes of the struct, where every other handle method reads it back.
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(int*)s = handle.ToInt32();
        return s;
    }

    [DebuggerStepThrough()]
    internal static unsafe void FreeGCHandle(NativeHandle* s)
    {
        IntPtr pointer = new IntPtr(*(int*)s);
        GCHandle handle = (GCHandle)pointer;
        // After freeing, the stored value is zeroed, so GetHandleValue sees 0 and returns null
        // instead of a dead handle.
        handle.Free();
        *(int*)s = 0;
    }

    [DebuggerStepThrough()]
    internal static unsafe NativeHandle* SetHandleTarget(NativeHandle* s, string message)
    {
        // Rebuilds the GCHandle from the stored int and replaces its target with the message
        // string; GetHandleTarget later casts that target back to string.
        IntPtr pointer = new IntPtr(*(int*)s);
        GCHandle handle = (GCHandle)pointer;
        handle.Target = (object)message;
        return s;
    }

    internal static unsafe string GetHandleTarget(NativeHandle* s)
    {
        IntPtr pointer = new IntPtr(*(int*)s);
        GCHandle handle = (GCHandle)pointer;
        return (string)handle.Target;
    }

    internal static unsafe void RegisterAtExit()
    {
        _atexit_m_appdomain(&OnAppDomainExit);
    }

    [DebuggerStepThrough()]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnsureAtExitTable()
    {
        // Initializes the lock only if it is not ready yet, then re-checks it, so the result
        // reflects whether initialization actually succeeded.
        if (!IsAtExitLockReady())
        {
            InitializeAtExitLock();
        }
        return IsAtExitLockReady();
    }

    [DebuggerStepThrough()]
    internal static unsafe int _initatexit_m()
    {
        const bool expected = true;
        int result = 0;
        if ((EnsureAtExitTable() == expected))
        {
            // The 128-byte block gets a recorded capacity of 32 entries. Begin and end start at
            // the same address, so the list starts empty. The method returns 1 only when the lock
            // is ready and the list was set up; otherwise it returns 0.
            IntPtr memory = Marshal.AllocHGlobal(128);
            AtExitListBegin = (delegate* <void>*)memory.ToPointer();
            AtExitListEnd = AtExitListBegin;
            AtExitListSize = 32u;
            result = 1;
        }
        return result;
    }

    [DebuggerStepThrough()]
    internal static unsafe int _initatexit_app_domain()
    {
        const bool expected = true;
        if ((EnsureAtExitTable() == expected))
        {
            // Sets up the app-domain exit list the same way as _initatexit_m, but returns 1
            // whether or not the lock became ready.
            IntPtr memory = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate* <void>*)memory.ToPointer();
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    [DebuggerStepThrough()]
    internal static unsafe ValueType GetHandleValue(b.NativeHandleHolder* s)
    {
        // A stored value of 0 means no handle, and the method returns null; any other value is
        // converted to a GCHandle and returned boxed.
        uint value = (uint)(*(int*)s);
        if ((value != 0u))
        {
            IntPtr pointer = new IntPtr(value);
            return (ValueType)GCHandle.FromIntPtr(pointer);
        }
        return null;
    }

    [DebuggerStepThrough()]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the pointer's value as a metadata token, resolves it to a method handle within this
    /// module, and returns that method's native entry point.
    /// </summary>
    [DebuggerStepThrough()]
    internal static unsafe delegate* <void*> ResolveMethodPointer(delegate* <void*> methodToken)
    {
        IntPtr functionPointer;
        RuntimeMethodHandle methodHandle;
        ModuleHandle moduleHandle = GetThisModuleHandle();
        methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
        functionPointer = methodHandle.GetFunctionPointer();
        return (delegate* <void*>)functionPointer.ToPointer();
    }

    internal static unsafe int FindCharIndex(ATL.CStringValue* s, sbyte ch)
    {
        // _mbsrchr finds the last occurrence of the byte, and the index is its offset from the
        // buffer start. Example: "a/b/c" searched for '/' gives 3; a string without '/' gives -1.
        sbyte* found = (sbyte*)_mbsrchr(*(byte**)s, (byte)ch);
        return (found == null) ? -1 : (int)(found - *(sbyte**)s);
    }

    internal static unsafe void FreeStringBuffer(ATL.CStringOwner* s)
    {
        // The pointer is nulled after LocalFree, so a second call passes null instead of the
        // already freed block.
        LocalFree(*(void**)s);
        *(void**)s = null;
    }

    internal static unsafe ATL.CStringValue* ConstructValue(ATL.CStringValue* s, sbyte* pch, int nLength, ATL.IAtlStringMgr* pStringMgr)
    {
        InitializeBase((ATL.CStringBase*)s, pch, nLength, pStringMgr);
        return s;
    }

    internal static unsafe void FormatString(ATL.CStringValue* s, sbyte* pszFormat, sbyte* args)
    {
        // A null format is rejected with an HRESULT exception before any buffer work.
        if ((pszFormat == null))
        {
            ThrowHResult(-2147024809);
        }
        // _vscprintf measures the formatted length first, and the buffer is sized to that plus one
        // for the terminator. Example: "%d" with 42 measures 2, asks for a 2-character buffer,
        // writes with a limit of 3, then commits length 2.
        int length = _vscprintf(pszFormat, args);
        vsprintf_s(GetBufferForLength((ATL.CStringBase*)s, length), (uint)(length + 1), pszFormat, args);
        CommitLength((ATL.CStringBase*)s, length);
    }

    internal static unsafe int LoadStringResource(ATL.CStringValue* s, uint nID)
    {
        // Returns 0 when no module instance holds the string block for this id; otherwise it loads
        // from the instance that was found.
        HINSTANCE__* instance = FindStringResourceInstance(nID, 0);
        if ((instance == null))
        {
            return 0;
        }
        return LoadStringResource(s, instance, nID);
    }

    internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(HINSTANCE__* hInstance, uint id, ushort wLanguage)
    {
        // Resources are looked up by block number (id >> 4) + 1, for a specific language. Example:
        // id 37 gives 37 >> 4 = 2, so block 3.
        HRSRC__* resource = FindResourceExA(hInstance, 6, (ushort)((id >> 4) + 1u), wLanguage);
        if ((resource == null))
        {
            return null;
        }
        return GetStringResourceImage(hInstance, resource, id);
    }

    internal static unsafe int LoadStringResource(ATL.CStringValue* s, HINSTANCE__* hInstance, uint nID)
    {
        ATL.ATLSTRINGRESOURCEIMAGE* image = FindStringResourceImage(hInstance, nID);
        if ((image == null))
        {
            return 0;
        }
        // The image starts with a ushort character count, and the wide characters follow at offset
        // 2. The ANSI length is measured first so the buffer can be sized before conversion; the
        // method returns 1 on success.
        int length = GetConvertedLength((char*)((byte*)image + 2), (int)(*(ushort*)image));
        ConvertToAnsi(GetBufferForLength((ATL.CStringBase*)s, length), length, (char*)((byte*)image + 2), *(ushort*)image);
        CommitLength((ATL.CStringBase*)s, length);
        return 1;
    }

    internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(HINSTANCE__* hInstance, uint id)
    {
        // Same block arithmetic as the language-specific overload, but without a language
        // argument.
        HRSRC__* resource = FindResourceA(hInstance, (ushort)((id >> 4) + 1u), 6);
        if ((resource == null))
        {
            return null;
        }
        return GetStringResourceImage(hInstance, resource, id);
    }

    internal static unsafe void delete(void* s, void* t)
    {
    }

    internal static unsafe int GetStringLength(sbyte* psz)
    {
        // A null pointer counts as length 0, so callers can pass null instead of an empty string.
        if ((psz == null))
        {
            return 0;
        }
        return (int)strlen(psz);
    }

    internal static unsafe void ConcatStrings(ATL.CStringBase* strResult, sbyte* psz1, int nLength1, sbyte* psz2, int nLength2)
    {
        sbyte* buffer;
        // The buffer is sized for both parts before either is copied. Example: lengths 3 and 4
        // give a 7-character result, with the second part written starting at offset 3.
        int newLength = nLength1 + nLength2;
        buffer = PrepareBuffer(strResult, newLength);
        memcpy_s((void*)buffer, (uint)nLength1, (void*)psz1, (uint)nLength1);
        memcpy_s((void*)(buffer + nLength1), (uint)nLength2, (void*)psz2, (uint)nLength2);
        CommitLength(strResult, newLength);
    }

    internal static unsafe ATL.CStringValue* ConstructValue(ATL.CStringValue* s, ATL.IAtlStringMgr* pStringMgr)
    {
        InitializeBase((ATL.CStringBase*)s, pStringMgr);
        return s;
    }

    internal static void ThrowOutOfMemory()
    {
        ThrowHResult(-2147024882);
    }

    internal static unsafe void FreeStringData(ATL.CStringBase* s)
    {
        // The CStringData header sits 16 bytes before the character pointer held in the string, so
        // the block is freed from that header address.
        FreeMemoryBlock((ATL.CStringData*)(*(byte**)s - 16));
    }

    internal static unsafe ATL.CStringValue* SetValue(ATL.CStringValue* s, char* pszSrc)
    {
        int length;
        // A null source is treated like an empty one: both end in EmptyString rather than a
        // conversion.
        if ((pszSrc != null))
        {
            length = GetConvertedLength(pszSrc);
        }
        else
        {
            length = 0;
        }
        if ((length > 0))
        {
            ConvertToAnsi(GetBufferForLength((ATL.CStringBase*)s, length), length, pszSrc, -1);
            CommitLength((ATL.CStringBase*)s, length);
        }
        else
        {
            EmptyString((ATL.CStringBase*)s);
        }
        return s;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LoadStringFromHandle(ATL.CStringValue* s, void* pv)
    {
        bool loaded = false;
        // The pointer is treated as a resource id only when it is non-null and every bit above the
        // low 16 is clear. Example: a value of 101 loads string resource 101, while a real string
        // address fails the test and leaves the string untouched.
        if (((pv != null) && (((nint)pv & -65536) == 0)))
        {
            LoadStringResource(s, (uint)(ushort)(nint)pv);
            loaded = true;
        }
        return loaded;
    }

    internal static unsafe void SetStringLength(ATL.CStringBase* s, int nNewLength)
    {
        // Passing -1 means the new length is recomputed from the current buffer with strlen, up to
        // the first terminator.
        if ((nNewLength == -1))
        {
            nNewLength = GetStringLength(*(sbyte**)s);
        }
        CommitLength(s, nNewLength);
    }

    internal static unsafe sbyte* PrepareBuffer(ATL.CStringBase* s, int nMinBufferLength)
    {
        return GetBufferForLength(s, nMinBufferLength);
    }

    internal static unsafe sbyte* GetBufferForLength(ATL.CStringBase* s, int nLength)
    {
        // The condition is negative when the header field at offset 12 exceeds 1, or when the
        // field at offset 8 is smaller than nLength. In either case the buffer is grown or cloned
        // first, so the returned pointer can be written to nLength characters.
        ATL.CStringData* data = (ATL.CStringData*)(*(byte**)s - 16);
        if (((1 - *(int*)((byte*)data + 12)) | (*(int*)((byte*)data + 8) - nLength)) < 0)
        {
            GrowBuffer(s, nLength);
        }
        return *(sbyte**)s;
    }

    internal static unsafe void GrowBuffer(ATL.CStringBase* s, int nLength)
    {
        int newLength;
        ATL.CStringData* data = (ATL.CStringData*)(*(byte**)s - 16);
        int allocLength;
        // nLength is raised to at least the current data length, so growing never shrinks what the
        // string already holds.
        int dataLength = *(int*)((byte*)data + 4);
        if ((dataLength > nLength))
        {
            nLength = dataLength;
        }
        // When the header field at offset 12 is above 1, the buffer is cloned instead of
        // reallocated in place.
        if ((*(int*)((byte*)data + 12) > 1))
        {
            CloneBuffer(s, nLength);
        }
        else
        {
            allocLength = *(int*)((byte*)data + 8);
            if ((allocLength < nLength))
            {
                // Capacity grows by 1024 once it exceeds 1024, and doubles otherwise; it never
                // grows to less than the request. Examples: 100 needing 150 gives 200; 2000
                // needing 2100 gives 3024; 10 needing 50 doubles to 20, then is raised to 50.
                newLength = allocLength;
                if ((newLength > 1024))
                {
                    newLength = newLength + 1024;
                }
                else
                {
                    newLength = newLength << 1;
                }
                if ((newLength < nLength))
                {
                    newLength = nLength;
                }
                ReallocateBuffer(s, newLength);
            }
        }
    }

    internal static unsafe ATL.CStringValue* SetValue(ATL.CStringValue* s, ATL.CStringValue* strSrc)
    {
        AssignBase((ATL.CStringBase*)s, (ATL.CStringBase*)strSrc);
        return s;
    }

    [SpecialName()]
    internal static unsafe ATL.CStringValue* ConstructValue(ATL.CStringValue* s, ATL.CStringValue* strSrc)
    {
        AssignFromBuffer((ATL.CStringBase*)s, (ATL.CStringBase*)strSrc);
        return s;
    }

    [SpecialName()]
    internal static unsafe ATL.CStringBase* AssignFromBuffer(ATL.CStringBase* s, ATL.CStringBase* strSrc)
    {
        // The new string gets the header that AllocStringData returns for the source's header, and
        // points 16 bytes past it at the character data.
        ATL.CStringData* data = (ATL.CStringData*)(*(byte**)strSrc - 16);
        *(byte**)s = (byte*)AllocStringData(data) + 16;
        return s;
    }

    internal static unsafe sbyte* GetStringPointer(ATL.CStringBase* s)
    {
        return *(sbyte**)s;
    }

    internal static unsafe ATL.CStringValue* SetValue(ATL.CStringValue* s, sbyte* pszSrc)
    {
        AssignAnsiString((ATL.CStringBase*)s, pszSrc);
        return s;
    }

    internal static unsafe ATL.CStringBase* AssignAnsiString(ATL.CStringBase* s, sbyte* pszSrc)
    {
        // The ANSI source is measured with GetStringLength, so a null source is assigned with
        // length 0.
        AssignAnsiBuffer(s, pszSrc, GetStringLength(pszSrc));
        return s;
    }

    internal static unsafe void DestroyStringValue(ATL.CStringValue* s)
    {
        FreeMemoryBlock((ATL.CStringData*)(*(byte**)s - 16));
    }

    internal static unsafe int SetEnvironmentVariable(sbyte* lpName, sbyte* lpValue)
    {
        return SetEnvironmentVariableA(lpName, lpValue);
    }

    internal static unsafe void RegisterStaticAtExit()
    {
        _atexit_m(&RunStaticDestructors);
    }
}

namespace ATL {
    /// <summary>
    /// The 4-byte native string value: Assign copy-constructs one from another, and Destroy frees
    /// its data block through the 16-byte header offset.
    /// </summary>
    [NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct CStringValue {
		[SpecialName]
		public static unsafe void Assign(CStringValue* s, CStringValue* t)
		{
		    Module1.ConstructValue(s, t);
		}

		[SpecialName]
		public static unsafe void Destroy(CStringValue* s)
		{
		    Module1.DestroyStringValue(s);
		}
    }
}

/// <summary>
/// An 8-byte native value whose copy and destroy steps are forwarded to Module1.
/// </summary>
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct SystemString {
	[SpecialName]
	public static unsafe void Assign(SystemString* s, SystemString* t)
	{
	    Module1.CopySystemString(s, t);
	}

	[SpecialName]
	public static unsafe void Destroy(SystemString* s)
	{
	    Module1.DestroySystemString(s);
	}
}

namespace boost {
    /// <summary>
    /// An 8-byte native handle whose copy and release steps are forwarded to Module1.
    /// </summary>
    [NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct SharedHandle {
		[SpecialName]
		public static unsafe void CopyFrom(SharedHandle* s, SharedHandle* t)
		{
		    Module1.CopySharedHandle(s, t);
		}

		[SpecialName]
		public static unsafe void Release(SharedHandle* s)
		{
		    Module1.ReleaseSharedHandle(s);
		}
    }
}

namespace ZenviTro.EasyShare {
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public partial class Image : IEquatable<Image>, IDisposable {
        /// <summary>
        /// Owned heap copy of the collection handle, released by ReleaseHandle; m_iOffset is this
        /// image's position in that collection.
        /// </summary>
        private unsafe boost.ImageCollectionHandle* m_pIC;
        private uint m_iOffset;

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // Any object that is not an Image, including null, is unequal; otherwise the typed
            // Equals decides.
            Image other = obj as Image;
            if ((null == (object)other))
            {
                return false;
            }
            return Equals(other);
        }

        public override int GetHashCode()
        {
            // The hash is taken from Filename, so equal images must report equal file names for
            // hashing to agree with Equals.
            return this.Filename.GetHashCode();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(Image lhs, Image rhs)
        {
            // A null left operand is equal only to null, which also keeps lhs.Equals from being
            // called on null.
            if ((null == (object)lhs))
            {
                return null == (object)rhs;
            }
            return lhs.Equals(rhs);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(Image lhs, Image rhs)
        {
            if ((null == (object)lhs))
            {
                return null != (object)rhs;
            }
            return !lhs.Equals(rhs);
        }

        private Image()
        {
        }

        protected internal unsafe Image(boost.ImageCollectionHandle* ppIC, uint iOffset)
        {
            // Eight bytes are allocated and the caller's handle is copied into them. If the copy
            // throws, constructed stays false and the finally frees the raw memory, so nothing
            // leaks. If allocation returns null, the image holds a null handle.
            boost.ImageCollectionHandle* memory = (boost.ImageCollectionHandle*)Module1.@new(8u);
            bool constructed = false;
            boost.ImageCollectionHandle* handle;
            try {
                if ((memory != null))
                {
                    handle = Module1.CopyImageCollectionHandle(memory, ppIC);
                }
                else
                {
                    handle = null;
                }
                constructed = true;
            }
            finally {
                if (!constructed)
                {
                    Module1.delete((void*)memory);
                }
            }
            m_pIC = handle;
            m_iOffset = iOffset;
        }

        private unsafe void ReleaseHandle()
        {
            boost.ImageCollectionHandle* handle = m_pIC;
            if ((handle != null))
            {
                // The handle is deleted and the field nulled, so a second Dispose finds null and
                // does nothing.
                Module1.DeleteImageCollectionHandle(handle, 1u);
            }
            m_pIC = null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only an explicit Dispose releases the native handle; with disposing false nothing is
            // released.
            if (disposing)
            {
                this.ReleaseHandle();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal class ImageEnumerator : System.Collections.Generic.IEnumerator<Image> {
        /// <summary>
        /// The enumerator holds its own copy of the collection handle, plus an index that is -1
        /// before the first MoveNext.
        /// </summary>
        private unsafe boost.ImageCollectionHandle* m_pIC;
        private int m_iCurrentImage;

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        public virtual unsafe Image Current
        {
            get
            {
                // Each read builds a new Image holding another copy of the handle, so repeated
                // reads of Current give separate objects.
                return new Image(m_pIC, (uint)m_iCurrentImage);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool MoveNext()
        {
            int currentImage = m_iCurrentImage;
            // Advances only while the index is below Count - 1, and Count is re-read on every
            // call. Example: with Count 3, the index goes -1 to 0, 1, 2, and the fourth call
            // returns false; with Count 0, the first call already fails, since -1 >= -1.
            if ((currentImage >= Module1.GetItemCount(Module1.GetCollection(m_pIC)) - 1))
            {
                return false;
            }
            m_iCurrentImage = currentImage + 1;
            return true;
        }

        public virtual void Reset()
        {
            m_iCurrentImage = -1;
        }

        private ImageEnumerator()
        {
        }

        protected internal unsafe ImageEnumerator(boost.ImageCollectionHandle* pIC)
        {
            // Copies the handle with the same allocate, copy and free-on-failure steps as Image,
            // then starts before the first element.
            boost.ImageCollectionHandle* memory = (boost.ImageCollectionHandle*)Module1.@new(8u);
            bool constructed = false;
            boost.ImageCollectionHandle* handle;
            try {
                if ((memory != null))
                {
                    handle = Module1.CopyImageCollectionHandle(memory, pIC);
                }
                else
                {
                    handle = null;
                }
                constructed = true;
            }
            finally {
                if (!constructed)
                {
                    Module1.delete((void*)memory);
                }
            }
            m_pIC = handle;
            m_iCurrentImage = -1;
        }

        private unsafe void ReleaseHandle()
        {
            boost.ImageCollectionHandle* handle = m_pIC;
            if ((handle != null))
            {
                Module1.DeleteImageCollectionHandle(handle, 1u);
            }
            m_pIC = null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseHandle();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public partial class ImageCollection : System.Collections.Generic.IList<Image>, IDisposable {
        /// <summary>
        /// Owned copies of the collection handle and, when given, of the containing album handle;
        /// both are released by ReleaseHandles.
        /// </summary>
        private unsafe boost.ImageCollectionHandle* m_pIC;
        private unsafe boost.AlbumHandle* m_pAlbum;

        public virtual System.Collections.IEnumerator OldGetEnumerator()
        {
            return this.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.OldGetEnumerator();
        }

        public virtual unsafe System.Collections.Generic.IEnumerator<Image> GetEnumerator()
        {
            return new ImageEnumerator(m_pIC);
        }

        public virtual unsafe int Count
        {
            get
            {
                // The count is read from the native collection on every access, not cached.
                return Module1.GetItemCount(Module1.GetCollection(m_pIC));
            }
        }

        public virtual bool IsSynchronized
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return true;
            }
        }

        public virtual object SyncRoot
        {
            get
            {
                return null;
            }
        }

        public virtual unsafe void CopyTo(Image[] array, int arrayDestStartingAt)
        {
            int i;
            // Fills array slots arrayDestStartingAt through arrayDestStartingAt + Count - 1 with
            // new Image objects. An array that is too short throws IndexOutOfRangeException
            // partway, after earlier slots are already written.
            int imageCount = Module1.GetItemCount(Module1.GetCollection(m_pIC));
            i = 0;
            if ((0 < imageCount))
            {
                do
                {
                    array[i + arrayDestStartingAt] = new Image(m_pIC, (uint)i);
                    i = i + 1;
                }
                while (i < imageCount);
            }
        }

        public virtual bool IsFixedSize
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        public virtual bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        public virtual unsafe Image this[int index]
        {
            get
            {
                // Valid indexes run from 0 to Count - 1; each read returns a new Image built on
                // the collection handle at that offset.
                if (((index >= 0) && (index < this.Count)))
                {
                    return new Image(m_pIC, (uint)index);
                }
                throw new ArgumentOutOfRangeException("index", "index must be between 0 and Count()");
            }
            set
            {
                throw new NotSupportedException("ImageCollection does not support setting items.  Use ImageCollection::Add() or ImageCollection::Remove() instead.");
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Contains(Image image)
        {
            if ((image == (Image)null))
            {
                throw new ArgumentNullException("img");
            }
            // Membership is decided by IndexOf, with -1 meaning not found.
            if ((-1 == this.IndexOf(image)))
            {
                return false;
            }
            return true;
        }

        public virtual void Insert(int index, Image image)
        {
            if ((image == (Image)null))
            {
                throw new ArgumentNullException("so");
            }
            // index may equal Count, which means appending. Anything outside 0 to Count throws
            // before the collection is touched.
            if (((index >= 0) && (index <= this.Count)))
            {
                if ((index == this.Count))
                {
                    this.Add(image);
                }
                else
                {
                    this.Add(image);
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("iPos", "Parameter must be within 0 to Count.");
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Remove(Image image)
        {
            if ((image == (Image)null))
            {
                throw new ArgumentNullException("so");
            }
            // The image is located with IndexOf and then removed by position, so removal goes
            // through the same lookup as Contains.
            int index = this.IndexOf(image);
            if ((index != -1))
            {
                this.RemoveAt(index);
                return true;
            }
            // An absent image is reported by returning false.
            return false;
        }

        private unsafe void ReleaseHandles()
        {
            boost.AlbumHandle* album;
            // Releases the collection handle, then the album handle, nulling each field so a
            // repeated Dispose is a no-op.
            boost.ImageCollectionHandle* collection = m_pIC;
            if ((collection != null))
            {
                Module1.DeleteImageCollectionHandle(collection, 1u);
            }
            m_pIC = null;
            album = m_pAlbum;
            if ((album != null))
            {
                Module1.DeleteAlbumHandle(album, 1u);
            }
            m_pAlbum = null;
        }

        private ImageCollection()
        {
        }

        protected internal unsafe ImageCollection(boost.ImageCollectionHandle* pIC, boost.AlbumHandle* pContainingAlbum)
        {
            // With no handle given, a fresh collection handle is created; otherwise the caller's
            // handle is copied. In both cases a throw frees the raw allocation in the finally
            // block.
            if (pIC == null)
            {
                boost.ImageCollectionHandle* memory = (boost.ImageCollectionHandle*)Module1.@new(8u);
                bool constructed = false;
                boost.ImageCollectionHandle* handle;
                try {
                    if ((memory != null))
                    {
                        handle = Module1.CreateImageCollectionHandle(memory);
                    }
                    else
                    {
                        handle = null;
                    }
                    constructed = true;
                }
                finally {
                    if (!constructed)
                    {
                        Module1.delete((void*)memory);
                    }
                }
                m_pIC = handle;
            }
            else
            {
                boost.ImageCollectionHandle* memory = (boost.ImageCollectionHandle*)Module1.@new(8u);
                bool constructed = false;
                boost.ImageCollectionHandle* handle;
                try {
                    if ((memory != null))
                    {
                        handle = Module1.CopyImageCollectionHandle(memory, pIC);
                    }
                    else
                    {
                        handle = null;
                    }
                    constructed = true;
                }
                finally {
                    if (!constructed)
                    {
                        Module1.delete((void*)memory);
                    }
                }
                m_pIC = handle;
            }
            // The album field starts null and is filled only when a containing album is passed,
            // using the same allocate-and-copy guard.
            m_pAlbum = null;
            if ((pContainingAlbum != null))
            {
                boost.AlbumHandle* memory = (boost.AlbumHandle*)Module1.@new(8u);
                bool constructed = false;
                boost.AlbumHandle* album;
                try {
                    if ((memory != null))
                    {
                        album = Module1.CopyAlbumHandle(memory, pContainingAlbum);
                    }
                    else
                    {
                        album = null;
                    }
                    constructed = true;
                }
                finally {
                    if (!constructed)
                    {
                        Module1.delete((void*)memory);
                    }
                }
                m_pAlbum = album;
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseHandles();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public partial class Album : IEquatable<Album>, IDisposable {
        /// <summary>
        /// Like Image, an album owns a copy of the collection handle together with its offset in
        /// that collection.
        /// </summary>
        private unsafe boost.ImageCollectionHandle* m_pIC;
        private uint m_iOffset;

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            Album other = obj as Album;
            if ((null == (object)other))
            {
                return false;
            }
            return Equals(other);
        }

        public override int GetHashCode()
        {
            // The hash comes from Caption, so equal albums must have equal captions for hashing to
            // agree with Equals.
            return this.Caption.GetHashCode();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(Album lhs, Album rhs)
        {
            if ((null == (object)lhs))
            {
                return null == (object)rhs;
            }
            return lhs.Equals(rhs);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(Album lhs, Album rhs)
        {
            if ((null == (object)lhs))
            {
                return null != (object)rhs;
            }
            return !lhs.Equals(rhs);
        }

        private Album()
        {
        }

        /// <summary>
        /// Same ownership steps as the Image constructor: allocate eight bytes, copy the handle,
        /// and free the memory if the copy throws.
        /// </summary>
        protected internal unsafe Album(boost.ImageCollectionHandle* ppIC, uint iOffset)
        {
            boost.ImageCollectionHandle* memory = (boost.ImageCollectionHandle*)Module1.@new(8u);
            bool constructed = false;
            boost.ImageCollectionHandle* handle;
            try {
                if ((memory != null))
                {
                    handle = Module1.CopyImageCollectionHandle(memory, ppIC);
                }
                else
                {
                    handle = null;
                }
                constructed = true;
            }
            finally {
                if (!constructed)
                {
                    Module1.delete((void*)memory);
                }
            }
            m_pIC = handle;
            m_iOffset = iOffset;
        }

        private unsafe void ReleaseHandle()
        {
            boost.ImageCollectionHandle* handle = m_pIC;
            if ((handle != null))
            {
                Module1.DeleteImageCollectionHandle(handle, 1u);
            }
            m_pIC = null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseHandle();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Walks the collection like ImageEnumerator, but yields Album objects built from the
    /// collection handle and the current index.
    /// </summary>
    internal class AlbumEnumerator : System.Collections.Generic.IEnumerator<Album> {
        private unsafe boost.ImageCollectionHandle* m_pIC;
        private int m_iCurrentImage;

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        public virtual unsafe Album Current
        {
            get
            {
                return new Album(m_pIC, (uint)m_iCurrentImage);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool MoveNext()
        {
            int currentImage = m_iCurrentImage;
            // Uses the same bound as ImageEnumerator: the index stops at Count - 1, and an empty
            // collection ends on the first call.
            if ((currentImage >= Module1.GetItemCount(Module1.GetCollection(m_pIC)) - 1))
            {
                return false;
            }
            m_iCurrentImage = currentImage + 1;
            return true;
        }

        public virtual void Reset()
        {
            m_iCurrentImage = -1;
        }

        private AlbumEnumerator()
        {
        }

        public unsafe AlbumEnumerator(boost.ImageCollectionHandle* pIC)
        {
            // Copies the handle with the guarded allocate-and-copy pattern and starts before the
            // first element, at -1.
            boost.ImageCollectionHandle* memory = (boost.ImageCollectionHandle*)Module1.@new(8u);
            bool constructed = false;
            boost.ImageCollectionHandle* handle;
            try {
                if ((memory != null))
                {
                    handle = Module1.CopyImageCollectionHandle(memory, pIC);
                }
                else
                {
                    handle = null;
                }
                constructed = true;
            }
            finally {
                if (!constructed)
                {
                    Module1.delete((void*)memory);
                }
            }
            m_pIC = handle;
            m_iCurrentImage = -1;
        }

        private unsafe void ReleaseHandle()
        {
            boost.ImageCollectionHandle* handle = m_pIC;
            if ((handle != null))
            {
                // Deletes this enumerator's own handle copy; the collection it came from keeps its
                // separate copy.
                Module1.DeleteImageCollectionHandle(handle, 1u);
            }
            m_pIC = null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseHandle();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
