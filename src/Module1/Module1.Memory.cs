using System;
using System.Runtime.InteropServices;

/// <summary>
/// The memory, release and handler helpers that the rest of Module1 calls. Blocks live on the
/// native heap that Marshal.AllocHGlobal uses.
/// </summary>
internal partial class Module1
{
    internal static unsafe void ᜀ(void* target, int value, ulong count)
    {
        byte* bytes = (byte*)target;
        for (ulong i = 0; i < count; i++)
        {
            bytes[i] = (byte)value;
        }
    }

    internal static unsafe void ᜀ(void* target, void* source, ulong count)
    {
        Buffer.MemoryCopy(source, target, count, count);
    }

    internal static unsafe void pf(void* block)
    {
        Marshal.FreeHGlobal((IntPtr)block);
    }

    /// <summary>Delete: the same release as pf.</summary>
    internal static unsafe void ᜀ(void* block)
    {
        pf(block);
    }

    /// <summary>Frees the block whose address the handle holds; 0 holds none.</summary>
    internal static unsafe void ᜄ(long handle)
    {
        if (handle != 0L)
        {
            pf((void*)handle);
        }
    }

    /// <summary>These clear the record's handle: the record no longer owns its block.</summary>
    internal static unsafe void ᜀ(ᜉ.ᝰ* self)
    {
        *(long*)self = 0L;
    }

    internal static unsafe void ᜀ(ᜉ.ᝬ* self)
    {
        *(long*)self = 0L;
    }

    internal static unsafe void ᜀ(ᜉ.ᝮ* self)
    {
        *(long*)self = 0L;
    }

    /// <summary>These release the record: free the block its handle holds, then clear the handle.</summary>
    internal static unsafe void ᜁ(ᜉ.ᝰ* self)
    {
        ReleaseStorage(self);
    }

    internal static unsafe void ᜁ(ᜉ.ᝬ* self)
    {
        ᜄ(*(long*)self);
        ᜀ(self);
    }

    internal static unsafe void ᜁ(ᜉ.ᝮ* self)
    {
        ᜄ(*(long*)self);
        ᜀ(self);
    }

    internal static unsafe void ᜀ(p** self)
    {
        pf(*self);
    }

    internal static unsafe void ᜀ(ᜉ.ar* self)
    {
        *(p**)self = null;
    }

    internal static unsafe void ᜍ(ᜉ.ax* self)
    {
        self->First.Value = 0;
        self->Second.Value = 0;
    }

    /// <summary>Calls the native callback whose address the handle holds with the buffer and count.</summary>
    internal static unsafe void ald(long callback, x* buffer, int count)
    {
        ((delegate* unmanaged[Cdecl]<x*, int, void>)callback)(buffer, count);
    }

    internal static unsafe void alc(long callback, x* buffer, int count)
    {
        ald(callback, buffer, count);
    }

    internal static unsafe void ᜀ(long callback, x* buffer, int count)
    {
        ald(callback, buffer, count);
    }

    /// <summary>A callback's address owns no block: Release only clears it.</summary>
    internal static unsafe void ᜁ(ᜉ.ay* self)
    {
        *(long*)self = 0L;
    }
}
