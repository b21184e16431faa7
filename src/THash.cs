using System.Buffers.Binary;

namespace ComponentAce.Encryption
{

/// <summary>
/// Base of the checksums: CRC-32 (reflected polynomial 0xEDB88320) over all data fed since Init.
/// </summary>
internal class THash
{
    private uint FCrc;

    public THash()
    {
        Init();
    }

    public void Init()
    {
        FCrc = 0xFFFFFFFF;
    }

    public void Calc(byte[] Data, int Offset, int DataSize)
    {
        for (int I = Offset; I < Offset + DataSize; I++)
        {
            FCrc ^= Data[I];
            for (int J = 0; J < 8; J++)
                FCrc = (FCrc >> 1) ^ (0xEDB88320 & (0 - (FCrc & 1)));
        }
    }

    // Most significant byte first.
    public byte[] DigestKey()
    {
        byte[] Digest = new byte[4];
        BinaryPrimitives.WriteUInt32BigEndian(Digest, ~FCrc);
        return Digest;
    }
}

}
