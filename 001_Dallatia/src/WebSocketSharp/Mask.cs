/*
 * Byte-sized two-state flag for masking, where zero means unmasked and one means masked.
 */
namespace WebSocketSharp
{
    internal enum Mask : byte
    {
        Unmask = 0,
        Mask = 1
    }
}
