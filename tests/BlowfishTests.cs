/*
 * Each test builds a TCipher_Blowfish, feeds data through Run and compares the results. Every
 * buffer call starts its chain from a fresh copy of the stored vector, so one cipher can encode
 * and then decode.
 */
using System;
using System.Linq;
using Xunit;

namespace ComponentAce.Encryption
{

/// <summary>
/// Blowfish through Cipher's buffers: the published vector, CBC with a short last block, the
/// vector and the key size cap.
/// </summary>
public class BlowfishTests
{
    private static byte[] Run(TCipher_Blowfish Cipher, byte[] Data, bool Decode = false)
    {
        byte[] Result = new byte[Data.Length];
        if (Decode)
            Cipher.DecodeBuffer(Data, Result, Data.Length);
        else
            Cipher.EncodeBuffer(Data, Result, Data.Length);
        return Result;
    }

    [Fact]
    public void PublishedVectorEncodesAndDecodes()
    {
        var Cipher = new TCipher_Blowfish(Convert.FromHexString("FEDCBA9876543210"));
        byte[] Encoded = Run(Cipher, Convert.FromHexString("0123456789ABCDEF"));
        Assert.Equal("0ACEAB0FC6A0A28D", Convert.ToHexString(Encoded));
        Assert.Equal("0123456789ABCDEF", Convert.ToHexString(Run(Cipher, Encoded, true)));
    }

    [Fact]
    public void AnyLengthRoundTripsInPlaceWithChainedBlocks()
    {
        var Cipher = new TCipher_Blowfish(new byte[] { 1, 2, 3 });
        byte[] Plain = Enumerable.Repeat((byte)'a', 21).ToArray();
        // 21 bytes are two full 8-byte blocks plus a 5-byte tail. The equal 'a' blocks encode
        // differently only because CBC chains each block into the next.
        byte[] Data = Run(Cipher, Plain);
        Assert.NotEqual(Data[..8], Data[8..16]);
        Assert.NotEqual(Plain[16..], Data[16..]);
        // Decoding in place works because DecodeBuffer reads each ciphertext block for the
        // feedback before it overwrites Dest.
        Cipher.DecodeBuffer(Data, Data, Data.Length);
        Assert.Equal(Plain, Data);
    }

    [Fact]
    public void VectorChangesCiphertextAndDecodesBack()
    {
        byte[] Key = { 9, 8, 7 }, Plain = new byte[12];
        var Cipher = new TCipher_Blowfish(Key);
        byte[] ZeroVectorEncoded = Run(Cipher, Plain);
        // Init rekeys the cipher and sets a nonzero vector, which changes the first block and,
        // through the chain, every later byte.
        Cipher.Init(Key, Key.Length, new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 });
        byte[] Encoded = Run(Cipher, Plain);
        Assert.NotEqual(ZeroVectorEncoded, Encoded);
        Assert.Equal(Plain, Run(Cipher, Encoded, true));
    }

    [Fact]
    public void LongKeyActsAsItsFirst56Bytes()
    {
        byte[] Key = Enumerable.Range(0, 60).Select(I => (byte)I).ToArray(), Plain = new byte[8];
        // The constructor passes only Math.Min(Key.Length, KeySize) bytes to Init, so the key
        // bytes past the cap are ignored.
        Assert.Equal(Run(new TCipher_Blowfish(Key[..56]), Plain), Run(new TCipher_Blowfish(Key), Plain));
    }
}

}
