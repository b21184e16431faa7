using System.Numerics;

namespace ComponentAce.Encryption
{

/// <summary>
/// Blowfish's initial tables: the P-array and the four S-boxes, filled in that order from the hex
/// digits of pi after the point.
/// </summary>
internal static class CipherUtil
{
    public static readonly uint[] Blowfish_Key = new uint[18];
    public static readonly uint[,] Blowfish_Data = new uint[4, 256];

    static CipherUtil()
    {
        // Computed rather than written out: 1,042 literals would outweigh the library.
        const int Guard = 32;
        int Words = Blowfish_Key.Length + Blowfish_Data.Length;
        BigInteger One = BigInteger.One << (Words * 32 + Guard);
        BigInteger Pi = (16 * ArcCot(5, One) - 4 * ArcCot(239, One)) >> Guard;
        for (int I = 0; I < Words; I++)
        {
            // The mask drops the integer part 3 above the first word.
            uint Word = (uint)((Pi >> ((Words - 1 - I) * 32)) & uint.MaxValue);
            if (I < Blowfish_Key.Length)
                Blowfish_Key[I] = Word;
            else
                Blowfish_Data[(I - Blowfish_Key.Length) / 256, (I - Blowfish_Key.Length) % 256] = Word;
        }
    }

    // arccot X = 1/X - 1/(3 X^3) + 1/(5 X^5) - ..., in fixed point with One as 1.
    private static BigInteger ArcCot(int X, BigInteger One)
    {
        BigInteger Power = One / X, Sum = Power;
        for (int K = 3; !Power.IsZero; K += 2)
        {
            Power /= X * X;
            Sum += K % 4 == 1 ? Power / K : -(Power / K);
        }
        return Sum;
    }
}

}
