/*
 * Static pointer helpers for the nested structs of ᜉ, kept in one part of Module1. Most of them
 * treat the first 32-bit word of a struct as a bit set: they test, set, clear or replace masks
 * with plain integer operations, and many return the pointer they were given so calls can be
 * chained. The others handle a struct's lifetime by passing it, with fixed byte counts, to
 * routines with one-letter names: Initialize goes through ZeroFill, Assign through MoveFrom, and
 * Destroy through ReleaseStorage. No method checks for null or keeps state of its own. Every read
 * and write goes through the caller's pointer, which must address enough bytes for its type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Passes the 64-bit value in the first eight bytes of self to ᜄ, then passes self to ᜀ. The
    /// field is read before self goes to ᜀ, so nothing ᜀ does to it can change the value ᜄ
    /// receives.
    /// </summary>
    internal static unsafe void ReleaseStorage(ᜉ.ᝰ* self)
    {
        ᜄ(*(long*)self);
        ᜀ(self);
    }

    /// <summary>
    /// Adds no steps of its own, so any change to ReleaseStorage changes what every Destroy of a ᝰ
    /// does.
    /// </summary>
    internal static unsafe void Destroy(ᜉ.ᝰ* self)
    {
        ReleaseStorage(self);
    }

    /// <summary>
    /// Assignment here is a move, not a copy. MoveFrom passes source to ᜀ as its last step, so
    /// callers must not rely on source being left as it was.
    /// </summary>
    internal static unsafe ᜉ.ᝰ* Assign(ᜉ.ᝰ* target, ᜉ.ᝰ* source)
    {
        MoveFrom(target, source);
        return target;
    }

    /// <summary>
    /// Writes 0 to the whole word, so IsBit0 through IsBit5 checks on this value all read false
    /// afterwards.
    /// </summary>
    internal static unsafe ᜉ.aq.ᜀ* Clear(ᜉ.aq.ᜀ* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Copies only the first 32-bit word; any bytes after it in either struct are left untouched.
    /// </summary>
    [SpecialName] internal static unsafe ᜉ.aq.ᜀ* Assign(ᜉ.aq.ᜀ* target, ᜉ.aq.ᜀ* source)
    {
        *(int*)target = *(int*)source;
        return target;
    }

    /// <summary>
    /// Hands self, the value 0 and a literal count of 287 to ᜀ. The count is a constant rather than
    /// sizeof, so a change to aq's layout needs this number revisited.
    /// </summary>
    internal static unsafe void ZeroFill(ᜉ.aq* self)
    {
        ᜀ((void*)self, 0, 287ul);
    }

    /// <summary>
    /// Same single-word copy as the aq.ᜀ overload, returning target for chaining.
    /// </summary>
    [SpecialName] internal static unsafe ᜉ.ax.ᜁ* Assign(ᜉ.ax.ᜁ* target, ᜉ.ax.ᜁ* source)
    {
        *(int*)target = *(int*)source;
        return target;
    }

    /// <summary>
    /// Forwards self to pf unchanged and returns nothing, so the caller gets no status back.
    /// </summary>
    internal static unsafe void Free(void* self)
    {
        pf(self);
    }

    /// <summary>
    /// Bit 16 is mask 65536. The result is true for 65536 and for 196608 (bits 16 and 17), and
    /// false for 131072. The U1 marshalling sends each bool helper's result into native code as one
    /// byte, 1 or 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit16Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 65536) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// Stores the raw bits of value. The uint-to-int cast keeps the pattern, so 4294967295 is
    /// stored as -1 and reads back unchanged through ToUInt.
    /// </summary>
    internal static unsafe ᜉ.ᝨ* Assign(ᜉ.ᝨ* self, uint value)
    {
        *(int*)self = (int)value;
        return self;
    }

    /// <summary>
    /// Hands target, source and a count of 32 to ᜀ, then writes 0 into the first eight bytes of
    /// target. Source is never written. When both pointers are equal nothing happens, so a single
    /// object keeps its first field instead of having it zeroed.
    /// </summary>
    internal static unsafe void CopyAndClearHandle(ᜉ.ᝬ* target, ᜉ.ᝬ* source)
    {
        if (target != source)
        {
            ᜀ((void*)target, (void*)source, 32ul);
            *(long*)target = 0L;
        }
    }

    /// <summary>
    /// Same steps for ᝮ with 32 bytes. This is the count MoveFrom uses for ᝮ.
    /// </summary>
    internal static unsafe void CopyAndClearHandle(ᜉ.ᝮ* target, ᜉ.ᝮ* source)
    {
        if (target != source)
        {
            ᜀ((void*)target, (void*)source, 32ul);
            *(long*)target = 0L;
        }
    }

    /// <summary>
    /// Uses 36 bytes for ᝰ. This count must stay equal to the one in MoveFrom for ᝰ.
    /// </summary>
    internal static unsafe void CopyAndClearHandle(ᜉ.ᝰ* target, ᜉ.ᝰ* source)
    {
        if (target != source)
        {
            ᜀ((void*)target, (void*)source, 36ul);
            *(long*)target = 0L;
        }
    }

    /// <summary>
    /// Bit 4 is mask 16, so 48 (bits 4 and 5) gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit4Set(ᜉ.aq.ᜀ* self)
    {
        int flag;
        if ((*(int*)self & 16) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// Bit 5 is mask 32, so 16 alone gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit5Set(ᜉ.aq.ᜀ* self)
    {
        int flag;
        if ((*(int*)self & 32) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// Release passes the ay pointer itself to ᜁ, whereas the Invoke methods pass the 64-bit value
    /// stored in its first eight bytes.
    /// </summary>
    internal static unsafe void Release(ᜉ.ay* self)
    {
        ᜁ(self);
    }

    /// <summary>
    /// Hands the first 64-bit field, buffer and count to ald. Count is not checked, so zero or a
    /// negative value reaches ald as given.
    /// </summary>
    internal static unsafe void InvokeFirst(ᜉ.ay* self, x* buffer, int count)
    {
        ald(*(long*)self, buffer, count);
    }

    /// <summary>
    /// Calls ᜍ on self first, then passes self to ᜀ only when bit 0 of flags is set. Flags 0 or 2
    /// run just ᜍ; flags 1 or 3 run both. Self is returned in every case.
    /// </summary>
    internal static unsafe void* DeletingDestructor(ᜉ.ax* self, uint flags)
    {
        ᜍ(self);
        if ((flags & 1u) != 0u)
        {
            ᜀ((void*)self);
        }
        return self;
    }

    /// <summary>
    /// Runs three steps in order: ᜁ on target, then ᜀ with target, source and 32, then ᜀ with
    /// source. Target's old contents reach ᜁ before being overwritten, and source is handed on only
    /// after it has been read. Equal pointers skip all three steps, because the object would
    /// otherwise go through ᜁ and then be read as its own source.
    /// </summary>
    internal static unsafe void MoveFrom(ᜉ.ᝬ* target, ᜉ.ᝬ* source)
    {
        if (target != source)
        {
            ᜁ(target);
            ᜀ((void*)target, (void*)source, 32ul);
            ᜀ(source);
        }
    }

    /// <summary>
    /// Same order for ᝮ with 32 bytes, the count CopyAndClearHandle uses for this type.
    /// </summary>
    internal static unsafe void MoveFrom(ᜉ.ᝮ* target, ᜉ.ᝮ* source)
    {
        if (target != source)
        {
            ᜁ(target);
            ᜀ((void*)target, (void*)source, 32ul);
            ᜀ(source);
        }
    }

    /// <summary>
    /// Uses 36 bytes for ᝰ. Assign for ᝰ depends on this overload.
    /// </summary>
    internal static unsafe void MoveFrom(ᜉ.ᝰ* target, ᜉ.ᝰ* source)
    {
        if (target != source)
        {
            ᜁ(target);
            ᜀ((void*)target, (void*)source, 36ul);
            ᜀ(source);
        }
    }

    /// <summary>
    /// Returns a null ᜪ pointer, so comparing with it compares against address zero.
    /// </summary>
    internal static unsafe ᜪ* NullPointer()
    {
        return null;
    }

    /// <summary>
    /// Adds one in place and returns the new value, so 5 becomes 6 and 6 is returned. At
    /// int.MaxValue the default unchecked arithmetic wraps to int.MinValue.
    /// </summary>
    internal static unsafe ᜉ.ᝥ Increment(ᜉ.ᝥ* self)
    {
        *(int*)self = *(int*)self + 1;
        return (ᜉ.ᝥ)(*(int*)self);
    }

    /// <summary>
    /// Bit 7 is mask 128, one of the three bits in the 16768 group.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit7Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 128) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// Bit 12 is mask 4096.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit12Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 4096) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// Bit 18 is mask 262144. It is outside every multi-bit mask here but inside the 19 bits
    /// KeepLow19Bits preserves.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit18Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 262144) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// 16640 is 16384 + 256, which is bits 14 and 8. Either one is enough, so 256 gives true and
    /// 128 gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAnyOf16640(ᜉ.ᝨ* self)
    {
        return HasAnyFlag(self, 16640u);
    }

    /// <summary>
    /// Needs bit 12 plus at least one of bits 14 and 8. For example, 4352 (4096 + 256) gives true
    /// and 4096 alone gives false. The &amp;&amp; skips the mask test when bit 12 is clear.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit12AndAnyOf16640(ᜉ.ᝨ* self)
    {
        int flag;
        if (IsBit12Set(self) && HasAnyOf16640(self))
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// Every HasAnyOf wrapper comes here. A flags value of 0 always yields false, since nothing
    /// survives the AND.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAnyFlag(ᜉ.ᝨ* self, uint flags)
    {
        int flag;
        if ((*(int*)self & (int)flags) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// SetToOne, SetToTwo and SetToSix overwrite the whole word rather than ORing into it, so any
    /// earlier value is lost.
    /// </summary>
    internal static unsafe void SetToOne(ᜉ.ᝩ* self)
    {
        *(int*)self = 1;
    }

    internal static unsafe void SetToTwo(ᜉ.ᝩ* self)
    {
        *(int*)self = 2;
    }

    internal static unsafe void SetToSix(ᜉ.ᝩ* self)
    {
        *(int*)self = 6;
    }

    internal static unsafe ᜉ.ᝩ* Clear(ᜉ.ᝩ* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Compares both words as signed ints, so equal bit patterns match. A uint of 4294967295 in
    /// value equals a stored -1.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool EqualsValue(ᜉ.ᝩ* self, uint* value)
    {
        int flag;
        if (*(int*)self == *(int*)value)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// Reads only bit 0 of the ᝪ.ᜀ word.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit0Set(ᜉ.ᝪ.ᜀ* self)
    {
        int flag;
        if ((*(int*)self & 1) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    internal static unsafe void SetBit1(ᜉ.ᝪ.ᜀ* self)
    {
        *(int*)self = *(int*)self | 2;
    }

    /// <summary>
    /// -3 is the complement of 2, so 7 becomes 5.
    /// </summary>
    internal static unsafe void ClearBit1(ᜉ.ᝪ.ᜀ* self)
    {
        *(int*)self = *(int*)self & -3;
    }

    /// <summary>
    /// -5 is the complement of 4, so 7 becomes 3.
    /// </summary>
    internal static unsafe void ClearBit2(ᜉ.ᝪ.ᜀ* self)
    {
        *(int*)self = *(int*)self & -5;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit2Set(ᜉ.ᝪ.ᜀ* self)
    {
        int flag;
        if ((*(int*)self & 4) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    internal static unsafe void SetBit3(ᜉ.ᝪ.ᜀ* self)
    {
        *(int*)self = *(int*)self | 8;
    }

    /// <summary>
    /// -9 is the complement of 8, so 15 becomes 7.
    /// </summary>
    internal static unsafe void ClearBit3(ᜉ.ᝪ.ᜀ* self)
    {
        *(int*)self = *(int*)self & -9;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit3Set(ᜉ.ᝪ.ᜀ* self)
    {
        int flag;
        if ((*(int*)self & 8) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// ORs bits 1 and 2 in one step. HasFlags6 then needs both: 2 gives false, while 6 or 7 gives
    /// true.
    /// </summary>
    internal static unsafe void SetFlags6(ᜉ.ᝪ.ᜀ* self)
    {
        *(int*)self = *(int*)self | 6;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasFlags6(ᜉ.ᝪ.ᜀ* self)
    {
        return HasAllFlags(self, 6u);
    }

    /// <summary>
    /// A flags value of 0 always yields true, since x &amp; 0 equals 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAllFlags(ᜉ.ᝪ.ᜀ* self, uint flags)
    {
        int flag;
        if ((*(int*)self & (int)flags) == (int)flags)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// True ORs in 2 and false ANDs with -3, leaving other bits unchanged either way. For example,
    /// 9 with true becomes 11, and 11 with false becomes 9.
    /// </summary>
    internal static unsafe void SetBit1(ᜉ.aq.ᜀ* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        if (value)
        {
            *(int*)self = *(int*)self | 2;
        }
        else
        {
            *(int*)self = *(int*)self & -3;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit1Set(ᜉ.aq.ᜀ* self)
    {
        int flag;
        if ((*(int*)self & 2) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    internal static unsafe void ClearBit3(ᜉ.aq.ᜀ* self)
    {
        *(int*)self = *(int*)self & -9;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit3Set(ᜉ.aq.ᜀ* self)
    {
        int flag;
        if ((*(int*)self & 8) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    internal static unsafe void SetBit3(ᜉ.ax.ᜀ* self)
    {
        *(int*)self = *(int*)self | 8;
    }

    /// <summary>
    /// Bit 22 is mask 4194304.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit22Set(ᜉ.ax.ᜀ* self)
    {
        int flag;
        if ((*(int*)self & 4194304) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    internal static unsafe void SetBit1(ᜉ.ax.ᜁ* self)
    {
        *(int*)self = *(int*)self | 2;
    }

    /// <summary>
    /// Keeps the low 8 bits, so 4660 (0x1234) gives 52 (0x34). The uint cast makes -1 give 255.
    /// </summary>
    internal static uint LowByte(ᜉ.ᝥ value)
    {
        return (uint)value & 255u;
    }

    /// <summary>
    /// Same prefix-increment and wrap behaviour as the ᝥ overload.
    /// </summary>
    internal static unsafe ᜉ.ᝦ Increment(ᜉ.ᝦ* self)
    {
        *(int*)self = *(int*)self + 1;
        return (ᜉ.ᝦ)(*(int*)self);
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit0Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 1) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit1Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 2) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit2Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 4) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit3Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 8) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    internal static unsafe void SetBit5(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self | 32;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit5Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 32) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit6Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 64) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    internal static unsafe void SetBit7(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self | 128;
    }

    internal static unsafe void SetBit8(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self | 256;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit8Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 256) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    internal static unsafe void SetBit10(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self | 1024;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit11Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 2048) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit14Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 16384) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    internal static unsafe void SetBit16(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self | 65536;
    }

    internal static unsafe void SetBit17(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self | 131072;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit17Set(ᜉ.ᝨ* self)
    {
        int flag;
        if ((*(int*)self & 131072) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// ORs in bits 1, 2 and 3. HasAnyOf14 is true when any one of them is set, for example 2.
    /// </summary>
    internal static unsafe void SetFlags14(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self | 14;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAnyOf14(ᜉ.ᝨ* self)
    {
        return HasAnyFlag(self, 14u);
    }

    /// <summary>
    /// -196609 is the complement of 196608, so this clears bits 16 and 17 and keeps the rest.
    /// </summary>
    internal static unsafe void ClearFlags196608(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self & -196609;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAnyOf196608(ᜉ.ᝨ* self)
    {
        return HasAnyFlag(self, 196608u);
    }

    /// <summary>
    /// True only when bits 16 and 17 are both set. SetExclusive65536 and SetExclusive131072 each
    /// leave just one of them, so after either this reads false. It reads true after SetBit16 and
    /// SetBit17 have both run, or after a whole-word write set both.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAllOf196608(ᜉ.ᝨ* self)
    {
        return HasAllFlags(self, 196608u);
    }

    /// <summary>
    /// -1057 is the complement of 1056 (1024 + 32), so this clears bits 10 and 5.
    /// </summary>
    internal static unsafe void ClearFlags1056(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self & -1057;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAnyOf1056(ᜉ.ᝨ* self)
    {
        return HasAnyFlag(self, 1056u);
    }

    /// <summary>
    /// Uses the same mask as HasAnyOf16640 and HasAnyOf16640Third, so all three give the same
    /// answer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAnyOf16640Second(ᜉ.ᝨ* self)
    {
        return HasAnyFlag(self, 16640u);
    }

    /// <summary>
    /// -16769 is the complement of 16768 (16384 + 256 + 128), so this clears bits 14, 8 and 7.
    /// </summary>
    internal static unsafe void ClearFlags16768(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self & -16769;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAnyOf16768(ᜉ.ᝨ* self)
    {
        return HasAnyFlag(self, 16768u);
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAllOf16768(ᜉ.ᝨ* self)
    {
        return HasAllFlags(self, 16768u);
    }

    /// <summary>
    /// 524287 is 2^19 - 1, so bits 0 to 18 are kept. For example, 524289 (bits 19 and 0) becomes 1.
    /// </summary>
    internal static unsafe void KeepLow19Bits(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self & 524287;
    }

    /// <summary>
    /// 213376 is 196608 + 16768, which is bits 17, 16, 14, 8 and 7.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAnyOf213376(ᜉ.ᝨ* self)
    {
        return HasAnyFlag(self, 213376u);
    }

    /// <summary>
    /// 32847 is 32768 + 64 + 8 + 4 + 2 + 1, which is bits 15, 6, 3, 2, 1 and 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAnyOf32847(ᜉ.ᝨ* self)
    {
        return HasAnyFlag(self, 32847u);
    }

    /// <summary>
    /// 214432 is 196608 + 16768 + 1056, exactly the bits of the three exclusive groups. Every other
    /// bit is cleared.
    /// </summary>
    internal static unsafe void MaskWith214432(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self & 214432;
    }

    /// <summary>
    /// -37520 is the complement of 37519, so this clears bits 15, 12, 9, 7, 3, 2, 1 and 0 and keeps
    /// the rest.
    /// </summary>
    internal static unsafe void ClearFlags37519(ᜉ.ᝨ* self)
    {
        *(int*)self = *(int*)self & -37520;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAnyOf16640Third(ᜉ.ᝨ* self)
    {
        return HasAnyFlag(self, 16640u);
    }

    /// <summary>
    /// Clears the whole bit 16/17 group, then sets one bit, so exactly one of the pair remains. For
    /// example, 196608 becomes 65536.
    /// </summary>
    internal static unsafe void SetExclusive65536(ᜉ.ᝨ* self)
    {
        ReplaceFlags(self, 196608u, 65536u);
    }

    internal static unsafe void SetExclusive131072(ᜉ.ᝨ* self)
    {
        ReplaceFlags(self, 196608u, 131072u);
    }

    /// <summary>
    /// The group here is bits 5 and 10 (mask 1056). Setting 32 drops 1024, and SetExclusive1024
    /// below does the reverse.
    /// </summary>
    internal static unsafe void SetExclusive32(ᜉ.ᝨ* self)
    {
        ReplaceFlags(self, 1056u, 32u);
    }

    internal static unsafe void SetExclusive1024(ᜉ.ᝨ* self)
    {
        ReplaceFlags(self, 1056u, 1024u);
    }

    /// <summary>
    /// The group here is bits 7, 8 and 14. Starting from 16768, this leaves 128, and
    /// SetExclusive256 would leave 256.
    /// </summary>
    internal static unsafe void SetExclusive128(ᜉ.ᝨ* self)
    {
        ReplaceFlags(self, 16768u, 128u);
    }

    internal static unsafe void SetExclusive256(ᜉ.ᝨ* self)
    {
        ReplaceFlags(self, 16768u, 256u);
    }

    internal static unsafe void SetExclusive16384(ᜉ.ᝨ* self)
    {
        ReplaceFlags(self, 16768u, 16384u);
    }

    /// <summary>
    /// Needs bit 11 (2048) plus bit 14 or bit 8, so 2304 (2048 + 256) gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit11AndAnyOf16640(ᜉ.ᝨ* self)
    {
        int flag;
        if (IsBit11Set(self) && HasAnyOf16640Third(self))
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// 66048 is 65536 + 512, so bits 16 and 9 must both be set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAllOf66048(ᜉ.ᝨ* self)
    {
        return HasAllFlags(self, 66048u);
    }

    internal static unsafe ᜉ.ᝨ* Clear(ᜉ.ᝨ* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe ᜉ.ᝨ* Assign(ᜉ.ᝨ* target, ᜉ.ᝨ* source)
    {
        *(int*)target = *(int*)source;
        return target;
    }

    internal static unsafe ᜉ.ᝨ* Assign(ᜉ.ᝨ* target, uint* source)
    {
        *(int*)target = *(int*)source;
        return target;
    }

    /// <summary>
    /// ORs source into target in place. Target is changed and source is only read.
    /// </summary>
    internal static unsafe ᜉ.ᝨ* Or(ᜉ.ᝨ* target, ᜉ.ᝨ* source)
    {
        *(int*)target = *(int*)target | *(int*)source;
        return target;
    }

    /// <summary>
    /// Returns the common bits without writing, so 12 &amp; 10 gives 8.
    /// </summary>
    internal static unsafe uint And(ᜉ.ᝨ* self, uint* other)
    {
        return (uint)(*(int*)self & *(int*)other);
    }

    /// <summary>
    /// Returns the bits that differ, so 12 ^ 10 gives 6. A result of 0 means the words are equal.
    /// </summary>
    internal static unsafe uint Xor(ᜉ.ᝨ* self, ᜉ.ᝨ* other)
    {
        return (uint)(*(int*)self ^ *(int*)other);
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool AreEqual(ᜉ.ᝨ* self, ᜉ.ᝨ* other)
    {
        int flag;
        if (*(int*)self == *(int*)other)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool AreEqual(ᜉ.ᝨ* self, uint* other)
    {
        int flag;
        if (*(int*)self == *(int*)other)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool AreNotEqual(ᜉ.ᝨ* self, uint* other)
    {
        int flag;
        if (*(int*)self != *(int*)other)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// Reinterprets the stored int, so -1 comes back as 4294967295.
    /// </summary>
    internal static unsafe uint ToUInt(ᜉ.ᝨ* self)
    {
        return (uint)(*(int*)self);
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAllFlags(ᜉ.ᝨ* self, uint flags)
    {
        int flag;
        if ((*(int*)self & (int)flags) == (int)flags)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// &amp; binds tighter than |, so the result is (value &amp; ~clear) | set. Because clearing
    /// comes first, a bit in both masks ends up set. For example, 65568 with clear 196608 and set
    /// 131072 becomes 32, then 131104.
    /// </summary>
    internal static unsafe void ReplaceFlags(ᜉ.ᝨ* self, uint flagsToClear, uint flagsToSet)
    {
        *(int*)self = *(int*)self & ~(int)flagsToClear | (int)flagsToSet;
    }

    internal static unsafe ᜉ.ᝩ* Assign(ᜉ.ᝩ* self, uint value)
    {
        *(int*)self = (int)value;
        return self;
    }

    internal static unsafe ᜉ.ᝪ.ᜀ* Assign(ᜉ.ᝪ.ᜀ* target, uint* source)
    {
        *(int*)target = *(int*)source;
        return target;
    }

    internal static unsafe void SetBit0(ᜉ.ᝫ.ᜀ* self)
    {
        *(int*)self = *(int*)self | 1;
    }

    internal static unsafe void ClearBit2(ᜉ.ᝫ.ᜀ* self)
    {
        *(int*)self = *(int*)self & -5;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit2Set(ᜉ.ᝫ.ᜀ* self)
    {
        int flag;
        if ((*(int*)self & 4) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// Same bits 1 and 2 as the ᝪ.ᜀ version, and HasFlags6 again needs both.
    /// </summary>
    internal static unsafe void SetFlags6(ᜉ.ᝫ.ᜀ* self)
    {
        *(int*)self = *(int*)self | 6;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasFlags6(ᜉ.ᝫ.ᜀ* self)
    {
        return HasAllFlags(self, 6u);
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAllFlags(ᜉ.ᝫ.ᜀ* self, uint flags)
    {
        int flag;
        if ((*(int*)self & (int)flags) == (int)flags)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// Reads only bit 0 of the ap.ᜀ word.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit0Set(ᜉ.ap.ᜀ* self)
    {
        int flag;
        if ((*(int*)self & 1) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    internal static unsafe ᜉ.ap.ᜀ* Assign(ᜉ.ap.ᜀ* target, ᜉ.ap.ᜀ* source)
    {
        *(int*)target = *(int*)source;
        return target;
    }

    /// <summary>
    /// -2 is the complement of 1, so only bit 0 is cleared.
    /// </summary>
    internal static unsafe void ClearBit0(ᜉ.aq.ᜀ* self)
    {
        *(int*)self = *(int*)self & -2;
    }

    /// <summary>
    /// Passes the same address twice: first viewed as p** to one ᜀ overload, then as ar* to
    /// another, always in that order.
    /// </summary>
    internal static unsafe void ReleaseStorage(ᜉ.ar* self)
    {
        ᜀ((p**)self);
        ᜀ(self);
    }

    /// <summary>
    /// Calls the same ar* overload of ᜀ that ReleaseStorage runs last, skips the p** step, and
    /// returns self.
    /// </summary>
    internal static unsafe ᜉ.ar* Reset(ᜉ.ar* self)
    {
        ᜀ(self);
        return self;
    }

    internal static unsafe void Destroy(ᜉ.ar* self)
    {
        ReleaseStorage(self);
    }

    /// <summary>
    /// Hands self, 0 and a literal count of 36 to ᜀ.
    /// </summary>
    internal static unsafe void ZeroFill(ᜉ.at* self)
    {
        ᜀ((void*)self, 0, 36ul);
    }

    /// <summary>
    /// Returns self after ZeroFill so it can be used directly in an expression.
    /// </summary>
    internal static unsafe ᜉ.at* Initialize(ᜉ.at* self)
    {
        ZeroFill(self);
        return self;
    }

    /// <summary>
    /// Empty body, so calling it has no effect on the struct.
    /// </summary>
    internal static unsafe void Destroy(ᜉ.at* self)
    {
    }

    /// <summary>
    /// Same pattern with a count of 40 for au.
    /// </summary>
    internal static unsafe void ZeroFill(ᜉ.au* self)
    {
        ᜀ((void*)self, 0, 40ul);
    }

    internal static unsafe ᜉ.au* Initialize(ᜉ.au* self)
    {
        ZeroFill(self);
        return self;
    }

    internal static unsafe void Destroy(ᜉ.au* self)
    {
    }

    internal static unsafe ᜉ.av.ᜁ* Clear(ᜉ.av.ᜁ* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe void Destroy(ᜉ.av* self)
    {
    }

    /// <summary>
    /// Same pattern with a count of 120 for aw.
    /// </summary>
    internal static unsafe void ZeroFill(ᜉ.aw* self)
    {
        ᜀ((void*)self, 0, 120ul);
    }

    internal static unsafe ᜉ.aw* Initialize(ᜉ.aw* self)
    {
        ZeroFill(self);
        return self;
    }

    internal static unsafe void Destroy(ᜉ.aw* self)
    {
    }

    /// <summary>
    /// Differs from InvokeFirst only in the routine that receives the field, buffer and count: alc
    /// here.
    /// </summary>
    internal static unsafe void InvokeSecond(ᜉ.ay* self, x* buffer, int count)
    {
        alc(*(long*)self, buffer, count);
    }

    /// <summary>
    /// Here the receiving routine is the three-argument ᜀ.
    /// </summary>
    internal static unsafe void InvokeThird(ᜉ.ay* self, x* buffer, int count)
    {
        ᜀ(*(long*)self, buffer, count);
    }

    internal static unsafe void ClearBit0(ᜉ.ax.ᜀ* self)
    {
        *(int*)self = *(int*)self & -2;
    }

    internal static unsafe void SetBit1(ᜉ.ax.ᜀ* self)
    {
        *(int*)self = *(int*)self | 2;
    }

    internal static unsafe void ClearBit1(ᜉ.ax.ᜀ* self)
    {
        *(int*)self = *(int*)self & -3;
    }

    /// <summary>
    /// Overwrites the whole word with 4, so earlier bits such as 1, 2 or 64 are lost rather than
    /// combined.
    /// </summary>
    internal static unsafe void SetToFour(ᜉ.ax.ᜀ* self)
    {
        *(int*)self = 4;
    }

    internal static unsafe void ClearBit3(ᜉ.ax.ᜀ* self)
    {
        *(int*)self = *(int*)self & -9;
    }

    internal static unsafe void SetBit4(ᜉ.ax.ᜀ* self)
    {
        *(int*)self = *(int*)self | 16;
    }

    internal static unsafe void SetBit6(ᜉ.ax.ᜀ* self)
    {
        *(int*)self = *(int*)self | 64;
    }

    [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsBit6Set(ᜉ.ax.ᜀ* self)
    {
        int flag;
        if ((*(int*)self & 64) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        return flag != 0;
    }

    /// <summary>
    /// Bit 8 is mask 256. Unlike SetToFour, it ORs into the word and keeps the other bits.
    /// </summary>
    internal static unsafe void SetBit8(ᜉ.ax.ᜀ* self)
    {
        *(int*)self = *(int*)self | 256;
    }
}
