/*
 * Implements a Blowfish-style cipher on 8-byte blocks, keeping its key schedule in the inherited
 * User buffer. Init copies CipherUtil's fixed tables into User, mixes in the key, then calls
 * Encode repeatedly to overwrite the subkeys and lookup tables. Decode runs the same half-rounds
 * with the subkeys in reverse order, and both need Init to have run first.
 */
using System;

namespace ComponentAce.Encryption
{

class TCipher_Blowfish: Cipher
{
    public TCipher_Blowfish(byte[] Key) : base(Key) { }
    
    public override void GetContext(ref int ABufSize, ref int AKeySize, ref int AUserSize)
    {
        ABufSize = 8;
        AKeySize = 56;
        // Both tables are stored as 4-byte words, so the User size is their element counts times
        // four.
        AUserSize = (CipherUtil.Blowfish_Key.Length)*4 + (CipherUtil.Blowfish_Data.Length)*4;
    }

    protected override void Encode(byte[] Data, int Offset)
    {
        uint L, R;
        int P = (CipherUtil.Blowfish_Data.Length)*4;

        L = DecUtil.SwapInteger(BitConverter.ToUInt32(Data, Offset)) ^ BitConverter.ToUInt32(User, P);
        P = P + 4;

        R = DecUtil.SwapInteger(BitConverter.ToUInt32(Data, Offset+4));

        // Each pass runs two half-rounds using the subkeys at P and P+4, so eight passes use
        // subkeys 1 through 16 and leave P on subkey 17.
        for (uint I = 0; I <= 7; I++)
        {
          // The four bytes of L, high to low, index four 256-word tables at word offsets 0, 256,
          // 512 and 768.
          uint A = BitConverter.ToUInt32(User, (int)((L >> 24) & 0xff)*4);
          uint B = BitConverter.ToUInt32(User, (256+(int)((L >> 16) & 0xff))*4);
          uint C = BitConverter.ToUInt32(User, (512+(int)((L >> 8) & 0xff))*4);
          uint D = BitConverter.ToUInt32(User, (768+(int)(L & 0xff))*4);
          R ^= BitConverter.ToUInt32(User, P) ^ ((A+B) ^ C)+D;

      		A = BitConverter.ToUInt32(User, (int)((R >> 24) & 0xff)*4);
          B = BitConverter.ToUInt32(User, (256+(int)((R >> 16) & 0xff))*4);
          C = BitConverter.ToUInt32(User, (512+(int)((R >> 8) & 0xff))*4);
          D = BitConverter.ToUInt32(User, (768+(int)(R & 0xff))*4);
          L ^= BitConverter.ToUInt32(User, P+4) ^ ((A+B) ^ C)+D;
          P += 8;
        }

        // The halves are written back swapped, R first, with the last subkey folded into R.
        BitConverter.GetBytes(DecUtil.SwapInteger(R ^ BitConverter.ToUInt32(User, P))).CopyTo(Data, Offset);
        BitConverter.GetBytes(DecUtil.SwapInteger(L)).CopyTo(Data, Offset+4);
    }

    protected override void Decode(byte[] Data, int Offset)
    {
        int I;
        uint U, V, L, R;
        // Starts on the last subkey. With 18 subkeys, each pass steps back 8 bytes and the final P
        // -= 4 lands on subkey 0.
        int P = (CipherUtil.Blowfish_Data.Length)*4 +
           (CipherUtil.Blowfish_Key.Length)*4 - 4;

        L = DecUtil.SwapInteger(BitConverter.ToUInt32(Data, Offset)) ^ BitConverter.ToUInt32(User, P);

        R = DecUtil.SwapInteger(BitConverter.ToUInt32(Data, Offset+4));

        for (I = 0; I <= 7; I++)
        {
        	P -= 8;
          U = BitConverter.ToUInt32(User, (int)((L >> 24) & 0xff)*4);
          V = BitConverter.ToUInt32(User, (256+(int)((L >> 16) & 0xff))*4);
          uint C = BitConverter.ToUInt32(User, (512+(int)((L >> 8) & 0xff))*4);
          uint D = BitConverter.ToUInt32(User, (768+(int)(L & 0xff))*4);
          R ^= BitConverter.ToUInt32(User, P+4) ^ ((U+V) ^ C)+D;

          U = BitConverter.ToUInt32(User, (int)((R >> 24) & 0xff)*4);
          V = BitConverter.ToUInt32(User, (256+(int)((R >> 16) & 0xff))*4);
          C = BitConverter.ToUInt32(User, (512+(int)((R >> 8) & 0xff))*4);
          D = BitConverter.ToUInt32(User, (768+(int)(R & 0xff))*4);
          L ^= BitConverter.ToUInt32(User, P) ^ ((U+V) ^ C)+D;
        }
        P -= 4;
      	U = DecUtil.SwapInteger(R ^ BitConverter.ToUInt32(User,P));
      	BitConverter.GetBytes(U).CopyTo(Data, Offset);

      	V = DecUtil.SwapInteger(L);
      	BitConverter.GetBytes(V).CopyTo(Data, Offset + 4);
    }

    public override void Init(byte[] Key, int Size, byte[] IVector)
    {
        int I, J;
        byte[] Temp = new byte[8];
        InitBegin(Size);

        int L;
        int U;
        L = CipherUtil.Blowfish_Data.Length;
        DecUtil.Copy2DArrayToFlatArray(CipherUtil.Blowfish_Data).CopyTo(User, 0);
        DecUtil.IntArrayToByteArray(CipherUtil.Blowfish_Key).CopyTo(User, L*4);

        J = 0;
		    for (I = 0; I <= 17; I++)
		    {
          // Key bytes are packed four at a time, high byte first, wrapping modulo Size, so Size 5
          // gives k0k1k2k3 and then k4k0k1k2. A Size of zero throws on the modulo.
          var V = (Key[J % Size]<<24) + (Key[(J+1) % Size]<<16) + (Key[(J+2) % Size]<<8) + Key[(J+3) % Size];
          var W = BitConverter.ToInt32(User, (L*4 + I*4)) ^ V;
		    	BitConverter.GetBytes(W).CopyTo(User, L*4 + I*4);
		    	J = (J+4) % Size;
		    }

		    // Temp starts zeroed and each Encode output feeds the next call, so each write changes
		    // tables that the next call uses. Nine calls refill the 18 subkeys.
		    for (I = 0; I <= 8; I++)
		    {
		    	this.Encode(Temp, 0);
          U = DecUtil.SwapInteger(BitConverter.ToInt32(Temp,0));
          BitConverter.GetBytes(U).CopyTo(User, (L + I*2)*4);
          U = DecUtil.SwapInteger(BitConverter.ToInt32(Temp,4));
          BitConverter.GetBytes(U).CopyTo(User, (L + I*2 + 1) *4);
		    }

		    // Then 512 more chained calls refill the 1024 lookup-table words, two per call.
		    for (I = 0; I <= 3; I++)
		        for (J = 0; J <= 127; J++)
		        {
		        	this.Encode(Temp, 0);
            U = DecUtil.SwapInteger(BitConverter.ToInt32(Temp,0));
            BitConverter.GetBytes(U).CopyTo(User,(I*256 + J*2)*4);
            U = DecUtil.SwapInteger(BitConverter.ToInt32(Temp,4));
            BitConverter.GetBytes(U).CopyTo(User,(I*256 + J*2 + 1)*4);
		    }
        
        Temp.Initialize();

		    this.InitEnd(IVector);
    }

}


}
