using System;
using System.Text;

namespace ComponentAce.Encryption
{

/// <summary>
/// Example: dotnet run --project example -- KEY TEXT encrypts TEXT under KEY with Blowfish,
/// decrypts it back and prints TEXT's CRC-32.
/// </summary>
internal static class Program
{
    private static void Main(string[] Args)
    {
        byte[] Text = Encoding.UTF8.GetBytes(Args[1]), Data = new byte[Text.Length];
        var Cipher = new TCipher_Blowfish(Encoding.UTF8.GetBytes(Args[0]));
        Cipher.EncodeBuffer(Text, Data, Data.Length);
        Console.WriteLine("ciphertext: " + Convert.ToHexString(Data));
        Cipher.DecodeBuffer(Data, Data, Data.Length);
        Console.WriteLine("text:       " + Encoding.UTF8.GetString(Data));
        var Checksum = new TChecksum();
        Checksum.Calc(Text, 0, Text.Length);
        Console.WriteLine("CRC-32:     " + Convert.ToHexString(Checksum.DigestKey()));
    }
}

}
