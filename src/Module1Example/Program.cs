using System;
using System.Runtime.InteropServices;

/// <summary>
/// Uses the Module1 part as a caller would: moves a record that owns a native block, sets and tests
/// a flag word, and invokes a handler that reaches a callback.
/// </summary>
internal static unsafe class Program
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void Callback(x* buffer, int count);

    private static void Main()
    {
        ᜉ.ᝰ source = default(ᜉ.ᝰ), target = default(ᜉ.ᝰ);
        source.Handle = (long)Marshal.AllocHGlobal(64);
        Module1.MoveFrom(&target, &source);
        Console.WriteLine("moved: target owns block = " + (target.Handle != 0) + ", source owns block = " + (source.Handle != 0));
        Module1.Destroy(&target);
        Console.WriteLine("released: target owns block = " + (target.Handle != 0));

        ᜉ.ᝨ flags = default(ᜉ.ᝨ);
        *(int*)&flags = 4096;
        Module1.SetExclusive256(&flags);
        Console.WriteLine("flags = " + Module1.ToUInt(&flags) + ", bit 12 and any of 16640 = " + Module1.IsBit12AndAnyOf16640(&flags));

        Callback callback = (buffer, count) =>
        {
            int sum = 0;
            for (int i = 0; i < count; i++) { sum += buffer[i].Value; }
            Console.WriteLine("callback got " + count + " elements, sum " + sum);
        };
        ᜉ.ay handler = default(ᜉ.ay);
        handler.Callback = (long)Marshal.GetFunctionPointerForDelegate(callback);
        x* values = stackalloc x[3];
        for (int i = 0; i < 3; i++) { values[i].Value = i + 1; }
        Module1.InvokeFirst(&handler, values, 3);
        Module1.Release(&handler);
        GC.KeepAlive(callback);
    }
}
