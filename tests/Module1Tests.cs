using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class Module1Tests
{
    [Fact]
    public void ExclusiveSetterLeavesOneBitOfItsGroupAndReplaceFlagsKeepsTheRest()
    {
        ᜉ.ᝨ flags = default(ᜉ.ᝨ);
        // 16768 is 16384 + 256 + 128: the setter must drop bits 14 and 7, keep bit 8, and leave
        // bit 3 (8) alone.
        flags.Value = 16768 | 8;
        Module1.SetExclusive256(&flags);
        Assert.Equal(256u | 8u, Module1.ToUInt(&flags));
    }

    [Fact]
    public void HasAllWithZeroIsTrueAndHasAnyWithZeroIsFalse()
    {
        ᜉ.ᝨ flags = default(ᜉ.ᝨ);
        flags.Value = -1;
        // With a zero mask HasAll holds vacuously and HasAny finds nothing, even with every bit
        // set by -1.
        Assert.True(Module1.HasAllFlags(&flags, 0u));
        Assert.False(Module1.HasAnyFlag(&flags, 0u));
    }

    [Theory]
    [InlineData(4096 | 256, true)]
    [InlineData(4096, false)]
    [InlineData(16384, false)]
    public void IsBit12AndAnyOf16640NeedsBit12AndOneOfTheMask(int value, bool expected)
    {
        ᜉ.ᝨ flags = default(ᜉ.ᝨ);
        flags.Value = value;
        Assert.Equal(expected, Module1.IsBit12AndAnyOf16640(&flags));
    }

    [Fact]
    public void MoveFromTheSameRecordKeepsItsBlock()
    {
        ᜉ.ᝰ record = default(ᜉ.ᝰ);
        record.Handle = (long)Marshal.AllocHGlobal(16);
        long handle = record.Handle;
        Assert.True(Module1.Assign(&record, &record) == &record);
        Assert.Equal(handle, record.Handle);
        Module1.Destroy(&record);
        Assert.Equal(0L, record.Handle);
    }

    [Fact]
    public void MoveFromHandsTheBlockOverAndCopiesTheRecord()
    {
        ᜉ.ᝬ source = default(ᜉ.ᝬ), target = default(ᜉ.ᝬ);
        source.Handle = (long)Marshal.AllocHGlobal(16);
        long handle = source.Handle;
        ((byte*)&source)[31] = 7;
        target.Handle = (long)Marshal.AllocHGlobal(16);
        Module1.MoveFrom(&target, &source);
        Assert.Equal(handle, target.Handle);
        Assert.Equal(7, ((byte*)&target)[31]);
        // Only target holds the block after the move, so ᜁ clearing it leaves no second owner.
        Assert.Equal(0L, source.Handle);
        Module1.ᜁ(&target);
        Assert.Equal(0L, target.Handle);
    }

    [Fact]
    public void CopyAndClearHandleLeavesTheTargetWithoutTheHandleAndTheSourceUntouched()
    {
        ᜉ.ᝰ source = default(ᜉ.ᝰ), target = default(ᜉ.ᝰ);
        source.Handle = 1234L;
        ((byte*)&source)[35] = 9;
        Module1.CopyAndClearHandle(&target, &source);
        Assert.Equal(0L, target.Handle);
        Assert.Equal(9, ((byte*)&target)[35]);
        Assert.Equal(1234L, source.Handle);
    }

    [Fact]
    public void ZeroFillClearsExactlyTheRecordsBytes()
    {
        byte* block = stackalloc byte[300];
        var fills = new List<(Action fill, int count)>
        {
            (() => Module1.ZeroFill((ᜉ.aq*)block), 287),
            (() => Module1.Initialize((ᜉ.at*)block), 36),
            (() => Module1.Initialize((ᜉ.au*)block), 40),
            (() => Module1.Initialize((ᜉ.aw*)block), 120),
        };
        foreach (var (fill, count) in fills)
        {
            // Refilling with 0xFF before each fill keeps an earlier fill's zeros from passing this
            // one.
            for (int i = 0; i < 300; i++) { block[i] = 0xFF; }
            fill();
            // Only the last byte of the record and the first byte past it are checked; 300 bytes
            // leave room past the largest count, 287.
            Assert.Equal(0, block[count - 1]);
            Assert.Equal(0xFF, block[count]);
        }
    }

    [Fact]
    public void DeletingDestructorClearsTheFlagsAndFreesOnlyWithBit0()
    {
        ᜉ.ax kept = default(ᜉ.ax);
        kept.First.Value = 8;
        kept.Second.Value = 2;
        // Without bit 0 the record stays in place, which must hold here because kept lives on the
        // stack.
        Assert.True(Module1.DeletingDestructor(&kept, 2u) == &kept);
        Assert.Equal(0, kept.First.Value);
        Assert.Equal(0, kept.Second.Value);

        var heap = (ᜉ.ax*)Marshal.AllocHGlobal(sizeof(ᜉ.ax));
        // With bit 0 the block may be freed by the call, so heap is only compared afterwards,
        // never read.
        Assert.True(Module1.DeletingDestructor(heap, 1u) == heap);
    }

    [Fact]
    public void IncrementWrapsAndLowByteKeepsBits0To7()
    {
        ᜉ.ᝥ value = (ᜉ.ᝥ)int.MaxValue;
        // Incrementing int.MaxValue wraps to int.MinValue rather than throwing.
        Assert.Equal((ᜉ.ᝥ)int.MinValue, Module1.Increment(&value));
        // 4660 is 0x1234, whose low byte 0x34 is 52.
        Assert.Equal(52u, Module1.LowByte((ᜉ.ᝥ)4660));
        Assert.Equal(255u, Module1.LowByte((ᜉ.ᝥ)(-1)));
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void Callback(x* buffer, int count);

    [Fact]
    public void EachInvokeReachesTheCallbackWithTheBufferAndCount()
    {
        var seen = new List<int>();
        // Records value * 10 + count, so values[1] = 5 with count 2 gives 52 for each call.
        Callback callback = (buffer, count) => seen.Add(buffer[count - 1].Value * 10 + count);
        ᜉ.ay handler = default(ᜉ.ay);
        handler.Callback = (long)Marshal.GetFunctionPointerForDelegate(callback);
        x* values = stackalloc x[2];
        values[1].Value = 5;
        Module1.InvokeFirst(&handler, values, 2);
        Module1.InvokeSecond(&handler, values, 2);
        Module1.InvokeThird(&handler, values, 2);
        Module1.Release(&handler);
        // The function pointer does not keep the delegate reachable, so it must stay alive until
        // after the three calls and Release.
        GC.KeepAlive(callback);
        Assert.Equal(new[] { 52, 52, 52 }, seen);
        Assert.Equal(0L, handler.Callback);
    }
}
