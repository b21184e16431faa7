using System;
using System.Text;
using Xunit;

namespace ComponentAce.Encryption
{

/// <summary>
/// TChecksum's CRC-32 over data fed in pieces after Init.
/// </summary>
public class ChecksumTests
{
    [Fact]
    public void PiecesAfterInitGiveTheCrc32()
    {
        var Checksum = new TChecksum();
        Checksum.Calc(new byte[] { 1, 2 }, 0, 2);
        Checksum.Init();
        byte[] Data = Encoding.ASCII.GetBytes("123456789");
        Checksum.Calc(Data, 0, 4);
        Checksum.Calc(Data, 4, 5);
        Assert.Equal("CBF43926", Convert.ToHexString(Checksum.DigestKey()));
    }
}

}
