/*
 * Opaque 104-byte sequential native struct; only its first eight bytes are named, as flags.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace qmg
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 104)]
    [UnsafeValueType]
    internal struct FaceReport
    {
        long flags;
    }
}
