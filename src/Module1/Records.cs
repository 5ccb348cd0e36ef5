using System.Runtime.InteropServices;

// The record and flag-word types that Module1 works on through pointers. The sizes are the byte
// counts Module1 itself uses; a record whose first 8 bytes are a storage handle holds the native
// address of its block (Marshal.AllocHGlobal), 0 when it owns none.
namespace ᜉ
{
    [StructLayout(LayoutKind.Sequential, Size = 36)]
    internal struct ᝰ { internal long Handle; }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct ᝬ { internal long Handle; }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct ᝮ { internal long Handle; }

    /// <summary>Its first 8 bytes are the address of a native callback taking (x* buffer, int count).</summary>
    internal struct ay { internal long Callback; }

    internal unsafe struct ar { internal p* Storage; }

    [StructLayout(LayoutKind.Sequential, Size = 287)]
    internal struct aq
    {
        internal struct ᜀ { internal int Value; }
    }

    [StructLayout(LayoutKind.Sequential, Size = 36)]
    internal struct at { }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct au { }

    [StructLayout(LayoutKind.Sequential, Size = 120)]
    internal struct aw { }

    internal struct av
    {
        internal struct ᜁ { internal int Value; }
    }

    /// <summary>Owns no block: its destructor only clears its two flag words.</summary>
    internal struct ax
    {
        internal struct ᜀ { internal int Value; }
        internal struct ᜁ { internal int Value; }
        internal ᜀ First;
        internal ᜁ Second;
    }

    internal struct ᝨ { internal int Value; }
    internal struct ᝩ { internal int Value; }

    internal struct ᝪ
    {
        internal struct ᜀ { internal int Value; }
    }

    internal struct ᝫ
    {
        internal struct ᜀ { internal int Value; }
    }

    internal struct ap
    {
        internal struct ᜀ { internal int Value; }
    }

    internal enum ᝥ { }
    internal enum ᝦ { }
}

/// <summary>The element of the buffers handed to the handlers.</summary>
internal struct x { internal int Value; }

internal struct ᜪ { }

internal struct p { }
