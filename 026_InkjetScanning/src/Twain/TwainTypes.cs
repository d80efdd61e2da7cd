/*
 * Interop declarations for TWAIN data: a disposable container abstraction exposing its container
 * kind, unmanaged handle and decoded value, plus two structs laid out sequentially with 2-byte
 * packing to match native TWAIN layouts.
 */
using System;
using System.Runtime.InteropServices;

namespace Inkjet.Scanning.Twain
{
    internal interface ITwainDataContainer : IDisposable
    {
        TwainContainerType ContainerType { get; }

        IntPtr Handle { get; }

        object Value { get; }
    }    

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct TwainEvent
    {
        public IntPtr EventPtr;
        public Int16 Message;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct TwainExtendedImageInfo
    {
        public uint NumInfos;
        public TwainInfo Info;
    }
}
