using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using Microsoft.Win32;

namespace eLicWrapper
{
   [Microsoft.VisualC.MiscellaneousBits(1)]
   public class UserRegistrationInfo {
    public string		Name;
    public string		Email;
    public string    Title;
    public string    Company;
    public string		Phone;
    public string		Fax;
    public string    Address;
    public string    City;
    public string		State;
    public string    PostalCode;
    public string    Country;
  }

  public class eLic
  {
    /// <summary>
    /// Product codes as mutable static ints rather than constants, so any code can reassign them at
    /// runtime. The numbering is not contiguous, with 113 following 109.
    /// </summary>
    public class pelsaTroProductIDs
    {
      public static int Retina      = 101;
      public static int Iris        = 102;
      public static int SecureIIS   = 103;
      public static int EventsServer     = 104;
      public static int EventsManager    = 105;
      public static int RetinaRemote     = 106;
      public static int Blink            = 107;
      public static int BlinkServer      = 108;
      public static int UpdateServer     = 109;
      public static int Appliance        = 113;

    }

    /// <summary>
    /// Runs the engine's entry point with the process-attach reason and returns its result. A
    /// managed exception from the call is written to the console and reported as 0, so callers see
    /// one failure value either way.
    /// </summary>
    public static int minitialize() 
    { 
      int ret = 1; 
      try{ 
        ret = Module.__crt_dll_initialize(); 
      } 
      catch ( Exception e) { 
        Console.WriteLine( e.Message); 
        ret = 0; 
      } 

      return ret; 
    } 

    /// <summary>
    /// Mirror of minitialize with the process-detach reason; the same console output and 0 result
    /// on exception.
    /// </summary>
    public static int mterminate() 
    { 
      int ret = 1; 
      try{ 
        ret = Module.__crt_dll_terminate(); 
      } 
      catch ( Exception e) { 
        Console.WriteLine( e.Message); 
        ret = 0; 
      } 

      return ret; 
    } 

public int MeteringType
{
  get { 
	return Module.GetMeteringType();
}
}

public int Meter
{
  get { 
  return Module.GetMeter();
}
}

public int AccessKey
{
  get { 
// The engine returns uint, and the cast keeps the bits, so in the default unchecked context keys
// above int.MaxValue come out negative, e.g. 0x80000000 becomes -2147483648.
return (int) Module.GetAccessKey(); 
}
}


public unsafe bool RegistrationRequired
{
  get {
    // True whenever the engine reports a non-null registration-pending pointer; the pointer itself
    // is never dereferenced here.
    bool retVal = (IntPtr.Zero != (IntPtr)Module.an);
    return retVal;
  }
}

public  bool TerminateLicense(string productID)
{
	  unsafe{
    sbyte* pProd =  GetUnmanagedString(productID);
    int retVal = Module.TermLicByProductCode(pProd, 0);
    // Only a non-null pointer came from StringToHGlobalAnsi, so only that one is freed, and only
    // after the engine call has finished with it.
    if (pProd != null) Marshal.FreeHGlobal(new IntPtr(pProd));
		// The engine's nonzero result maps to true, zero to false.
		return (0!=retVal);
	  }
}

/// <summary>
/// Caller owns the returned block and must release it with Marshal.FreeHGlobal. Returns null when
/// the conversion throws ArgumentException or OutOfMemoryException, and a null string also yields a
/// null pointer.
/// </summary>
private unsafe sbyte* GetUnmanagedString(string s)
    {
      sbyte* ptr = null;
      try
      {
        ptr = (sbyte*)Marshal.StringToHGlobalAnsi(s);
      }
      catch (ArgumentException)
      {	// eat it.
      }
      catch (OutOfMemoryException)
      {	// eat it.
      }
      
      return ptr;
    }

  }
}

internal class Module
{
    // DLL_PROCESS_ATTACH (1) and DLL_PROCESS_DETACH (0) of the engine's entry point.
    public static unsafe int __crt_dll_initialize() { return _DllMainCRTStartup(null, 1, null); }

    public static unsafe int __crt_dll_terminate() { return _DllMainCRTStartup(null, 0, null); }

    // The engine's registration-pending pointer.
    public static unsafe void* an { get { return GetRegistrationPending(); } }

    [DllImport("eLic")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* GetRegistrationPending();

    [DllImport("eLic")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _DllMainCRTStartup(void* module, uint reason, void* reserved);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint param0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedExchange(int* param0, int param1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetCurrentThreadId();
    
    [DllImport("eLic")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetMeteringType();
    
    [DllImport("eLic")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int GetMeter();
    
    [DllImport("eLic")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetAccessKey();
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strncmp(sbyte* param0, sbyte* param1, uint param2);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int HeartBeatUpdate(sbyte* param0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint strlen(sbyte* param0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* asctime(tm* param0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strncpy(sbyte* param0, sbyte* param1, uint param2);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe tm* localtime(int* param0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int time(int* param0);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegisterProduct(sbyte* param0, _USER_REGISTRATION_INFO* param1);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GenerateLicenseByProductId(sbyte* param0, sbyte* param1, int param2);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* _itoa(int param0, sbyte* param1, int param2);
    
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ValidateSN(sbyte* param0, sbyte* param1, sbyte* param2);
    
    [DllImport("eLic")]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int TermLicByProductCode(sbyte* productCode, int param1);
}

internal struct tm { }

internal struct _USER_REGISTRATION_INFO { }
