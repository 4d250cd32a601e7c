namespace App.LinearAlgebra
{
    internal sealed class DftiNative
    {
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiCreateDescriptor", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int CreateDescriptor(ref global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigValue precision, global::App.LinearAlgebra.ConfigValue domain, int dimension, int length);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiCreateDescriptor", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern unsafe int CreateDescriptor(ref global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigValue precision, global::App.LinearAlgebra.ConfigValue domain, int dimension, int * lengths);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiCommitDescriptor", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int CommitDescriptor(global::System.IntPtr descriptor);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiCopyDescriptor", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int CopyDescriptor(global::System.IntPtr original, ref global::System.IntPtr copy);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiFreeDescriptor", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int FreeDescriptor(ref global::System.IntPtr descriptor);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiSetValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int SetValue(global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigKey key, global::App.LinearAlgebra.ConfigValue value);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiSetValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern unsafe int SetValue(global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigKey key, int * value);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiSetValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int SetValue(global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigKey key, int value);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiSetValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern unsafe int SetValue(global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigKey key, long * value);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiSetValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int SetValue(global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigKey key, long value);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiSetValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int SetValue(global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigKey key, double value);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiSetValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int SetValue(global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigKey key, float value);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiGetValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int GetValue(global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigKey key, ref global::App.LinearAlgebra.ConfigValue value);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiGetValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern unsafe int GetValue(global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigKey key, int * value);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiGetValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern unsafe int GetValue(global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigKey key, long * value);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiGetValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int GetValue(global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigKey key, ref double value);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiGetValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int GetValue(global::System.IntPtr descriptor, global::App.LinearAlgebra.ConfigKey key, ref float value);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiErrorClass", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern bool ErrorClass(long status, global::App.LinearAlgebra.ErrorClass errorClass);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiComputeForward", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern unsafe int ComputeForward(global::System.IntPtr descriptor, [global::System.Runtime.InteropServices.In]void * input, [global::System.Runtime.InteropServices.Out]void * output);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiComputeForward", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern unsafe int ComputeForward(global::System.IntPtr descriptor, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Out]void * data);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiComputeBackward", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern unsafe int ComputeBackward(global::System.IntPtr descriptor, [global::System.Runtime.InteropServices.In]void * input, [global::System.Runtime.InteropServices.Out]void * output);
        
        [global::System.Runtime.InteropServices.DllImport("nmath_native_x64.dll", EntryPoint = "DftiComputeBackward", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern unsafe int ComputeBackward(global::System.IntPtr descriptor, [global::System.Runtime.InteropServices.In][global::System.Runtime.InteropServices.Out]void * data);
    }
}
