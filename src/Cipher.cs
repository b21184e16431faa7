using System;

namespace ComponentAce.Encryption
{

/// <summary>
/// Base of the block ciphers: keys the cipher on creation and encrypts or decrypts buffers in CBC
/// from its initialization vector.
/// </summary>
internal abstract class Cipher
{
    protected byte[] User;
    private byte[] FVector;
    private int FBufSize;

    public Cipher(byte[] Key)
    {
        int KeySize = 0, UserSize = 0;
        GetContext(ref FBufSize, ref KeySize, ref UserSize);
        User = new byte[UserSize];
        Init(Key, Math.Min(Key.Length, KeySize), null);
    }

    public abstract void GetContext(ref int ABufSize, ref int AKeySize, ref int AUserSize);

    public abstract void Init(byte[] Key, int Size, byte[] IVector);

    protected abstract void Encode(byte[] Data, int Offset);

    protected abstract void Decode(byte[] Data, int Offset);

    // Init fills all of User itself, so nothing is left to prepare.
    protected void InitBegin(int Size) { }

    protected void InitEnd(byte[] IVector)
    {
        FVector = new byte[FBufSize];
        if (IVector != null)
            Array.Copy(IVector, FVector, FBufSize);
    }

    public void EncodeBuffer(byte[] Source, byte[] Dest, int DataSize)
    {
        byte[] Feedback = (byte[])FVector.Clone();
        int I = 0;
        for (; I + FBufSize <= DataSize; I += FBufSize)
        {
            for (int J = 0; J < FBufSize; J++)
                Feedback[J] ^= Source[I + J];
            Encode(Feedback, 0);
            Feedback.CopyTo(Dest, I);
        }
        EncodeTail(Source, Dest, I, DataSize, Feedback);
    }

    public void DecodeBuffer(byte[] Source, byte[] Dest, int DataSize)
    {
        byte[] Feedback = (byte[])FVector.Clone();
        int I = 0;
        for (; I + FBufSize <= DataSize; I += FBufSize)
        {
            byte[] Block = Source[I..(I + FBufSize)];
            Decode(Block, 0);
            for (int J = 0; J < FBufSize; J++)
                Block[J] ^= Feedback[J];
            // Read the ciphertext before Dest, which may be Source, is overwritten.
            Feedback = Source[I..(I + FBufSize)];
            Block.CopyTo(Dest, I);
        }
        EncodeTail(Source, Dest, I, DataSize, Feedback);
    }

    // A short last block has no block to encode; it is XORed with the encoded feedback instead,
    // which is the same both ways.
    private void EncodeTail(byte[] Source, byte[] Dest, int I, int DataSize, byte[] Feedback)
    {
        Encode(Feedback, 0);
        for (int J = 0; I + J < DataSize; J++)
            Dest[I + J] = (byte)(Source[I + J] ^ Feedback[J]);
    }
}

}
