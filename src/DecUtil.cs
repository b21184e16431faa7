using System;
using System.Buffers.Binary;

namespace ComponentAce.Encryption
{

/// <summary>
/// Byte-order and array helpers for the ciphers.
/// </summary>
internal static class DecUtil
{
    public static uint SwapInteger(uint Value) => BinaryPrimitives.ReverseEndianness(Value);

    public static int SwapInteger(int Value) => BinaryPrimitives.ReverseEndianness(Value);

    public static byte[] Copy2DArrayToFlatArray(uint[,] Data) => ToBytes(Data);

    public static byte[] IntArrayToByteArray(uint[] Data) => ToBytes(Data);

    // Words in row order and the machine's byte order, as BitConverter reads them back.
    private static byte[] ToBytes(Array Data)
    {
        byte[] Result = new byte[Data.Length * 4];
        Buffer.BlockCopy(Data, 0, Result, 0, Result.Length);
        return Result;
    }
}

}
