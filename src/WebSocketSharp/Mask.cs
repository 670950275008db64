/*
 * Two-value enum stored in a byte, where Unmask is 0 and Mask is 1 by declaration order.
 */
namespace WebSocketSharp
{
    internal enum Mask : byte
    {
        Unmask,
        Mask,
    }
}
