using System;
using System.Security.Cryptography;
using static System.Buffer;
sealed class ManagedAes : SymmetricAlgorithm
{
	private sealed class AesDecryptor : ICryptoTransform, IDisposable
	{
		private readonly int rounds;
		private readonly PaddingMode padding;
		private readonly byte[] previousBlock;
		private readonly byte[] roundKeys;
		private readonly byte[] cipherBlock;
		private readonly byte[] stateBlock;
		private readonly byte[] heldBlock;
		private bool hasHeldBlock;
		public AesDecryptor(byte[] key, byte[] iv, PaddingMode paddingMode)
		{
			if (key.Length != 16)
			{
				if (key.Length != 32)
				{
					if (key.Length != 24)
					{
						throw new CryptographicException("Invalid key size.");
					}
					rounds = 12;
				}
				else
				{
					rounds = 14;
				}
			}
			else
			{
				rounds = 10;
			}
			if (iv.Length != 16)
			{
				throw new CryptographicException("Invalid initialization vector size.");
			}
			previousBlock = new byte[16];
			roundKeys = ExpandKey(key, rounds);
			cipherBlock = new byte[16];
			stateBlock = new byte[16];
			heldBlock = new byte[16];
			padding = paddingMode;
			BlockCopy(iv, 0, previousBlock, 0, 16);
		}
		public void Dispose()
		{
			Array.Clear(roundKeys, 0, roundKeys.Length);
			Array.Clear(previousBlock, 0, previousBlock.Length);
		}
		public bool CanReuseTransform
		{
			get
			{
				return false;
			}
		}
		public bool CanTransformMultipleBlocks
		{
			get
			{
				return true;
			}
		}
		public int InputBlockSize
		{
			get
			{
				return 16;
			}
		}
		public int OutputBlockSize
		{
			get
			{
				return 16;
			}
		}
		public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
		{
			if (inputCount % 16 != 0)
			{
				throw new CryptographicException("Input length is not a whole number of blocks.");
			}
			if (inputCount != 0)
			{
				if (!UsesPadding)
				{
					return DecryptBlocks(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
				}
				int written = 0;
				if (hasHeldBlock)
				{
					written += DecryptBlocks(heldBlock, 0, 16, outputBuffer, outputOffset);
				}
				written += DecryptBlocks(inputBuffer, inputOffset, inputCount - 16, outputBuffer, outputOffset + written);
				BlockCopy(inputBuffer, inputOffset + inputCount - 16, heldBlock, 0, 16);
				hasHeldBlock = true;
				return written;
			}
			return 0;
		}
		private int DecryptBlocks(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
		{
			if (count % 16 != 0)
			{
				throw new CryptographicException("Input length is not a whole number of blocks.");
			}
			int written = 0;
			for (int offset = 0; offset < count; offset += 16)
			{
				BlockCopy(input, inputOffset + offset, cipherBlock, 0, 16);
				BlockCopy(cipherBlock, 0, stateBlock, 0, 16);
				DecryptBlock(stateBlock);
				for (int i = 0; i < 16; i++)
				{
					output[outputOffset + written + i] = (byte)(stateBlock[i] ^ previousBlock[i]);
				}
				BlockCopy(cipherBlock, 0, previousBlock, 0, 16);
				written += 16;
			}
			return written;
		}
		private static byte[] ExpandKey(byte[] key, int roundCount)
		{
			int keyWords = key.Length / 4;
			int totalWords = 4 * (roundCount + 1);
			byte[] schedule = new byte[totalWords * 4];
			BlockCopy(key, 0, schedule, 0, key.Length);
			byte[] word = new byte[4];
			for (int i = keyWords; i < totalWords; ++i)
			{
				BlockCopy(schedule, (i - 1) * 4, word, 0, 4);
				if (i % keyWords == 0)
				{
					byte first = word[0];
					word[0] = ManagedAes.SBox[word[1]];
					word[1] = ManagedAes.SBox[word[2]];
					word[2] = ManagedAes.SBox[word[3]];
					word[3] = ManagedAes.SBox[first];
					word[0] ^= ManagedAes.RoundConstants[i / keyWords - 1];
				}
				else if (keyWords > 6 && i % keyWords == 4)
				{
					for (int j = 0; j < 4; j++)
					{
						word[j] = ManagedAes.SBox[word[j]];
					}
				}
				for (int j = 0; j < 4; j++)
				{
					schedule[i * 4 + j] = (byte)(schedule[(i - keyWords) * 4 + j] ^ word[j]);
				}
			}
			return schedule;
		}
		private void DecryptBlock(byte[] state)
		{
			AddRoundKey(state, rounds);
			for (int round = rounds - 1; round >= 1; round--)
			{
				InvShiftRows(state);
				InvSubBytes(state);
				AddRoundKey(state, round);
				InvMixColumns(state);
			}
			InvShiftRows(state);
			InvSubBytes(state);
			AddRoundKey(state, 0);
		}
		private void AddRoundKey(byte[] state, int round)
		{
			for (int i = 0; i < 16; i++)
			{
				state[i] ^= roundKeys[round * 16 + i];
			}
		}
		private static void InvSubBytes(byte[] state)
		{
			for (int i = 0; i < 16; i++)
			{
				state[i] = ManagedAes.InverseSBox[state[i]];
			}
		}
		private static void InvShiftRows(byte[] state)
		{
			byte b = state[13];
			state[13] = state[9];
			state[9] = state[5];
			state[5] = state[1];
			state[1] = b;
			b = state[2];
			state[2] = state[10];
			state[10] = b;
			b = state[6];
			state[6] = state[14];
			state[14] = b;
			b = state[3];
			state[3] = state[7];
			state[7] = state[11];
			state[11] = state[15];
			state[15] = b;
		}
		private static void InvMixColumns(byte[] state)
		{
			for (int i = 0; i < 4; i++)
			{
				int column = i * 4;
				byte s0 = state[column];
				byte s1 = state[column + 1];
				byte s2 = state[column + 2];
				byte s3 = state[column + 3];
				state[column] = (byte)(ManagedAes.Mul14[s0] ^ ManagedAes.Mul11[s1] ^ ManagedAes.Mul13[s2] ^ ManagedAes.Mul9[s3]);
				state[column + 1] = (byte)(ManagedAes.Mul9[s0] ^ ManagedAes.Mul14[s1] ^ ManagedAes.Mul11[s2] ^ ManagedAes.Mul13[s3]);
				state[column + 2] = (byte)(ManagedAes.Mul13[s0] ^ ManagedAes.Mul9[s1] ^ ManagedAes.Mul14[s2] ^ ManagedAes.Mul11[s3]);
				state[column + 3] = (byte)(ManagedAes.Mul11[s0] ^ ManagedAes.Mul13[s1] ^ ManagedAes.Mul9[s2] ^ ManagedAes.Mul14[s3]);
			}
		}
		public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
		{
			int heldLength;
			if (!UsesPadding || !hasHeldBlock)
			{
				heldLength = 0;
			}
			else
			{
				heldLength = 16;
			}
			int totalLength = heldLength + inputCount;
			if (totalLength == 0)
			{
				return new byte[0];
			}
			byte[] result = new byte[totalLength];
			int written = 0;
			if (heldLength != 0)
			{
				written += DecryptBlocks(heldBlock, 0, 16, result, 0);
				hasHeldBlock = false;
			}
			if (inputCount != 0)
			{
				DecryptBlocks(inputBuffer, inputOffset, inputCount, result, written);
			}
			if (!UsesPadding)
			{
				return result;
			}
			byte padLength = result[result.Length - 1];
			if (padLength == 0 || padLength > 16 || padLength > result.Length)
			{
				throw new CryptographicException("Invalid padding.");
			}
			byte[] unpadded = new byte[result.Length - padLength];
			BlockCopy(result, 0, unpadded, 0, unpadded.Length);
			return unpadded;
		}
		private bool UsesPadding
		{
			get
			{
				return padding != PaddingMode.None && !(padding == PaddingMode.Zeros);
			}
		}
	}
	private static readonly byte[] SBox;
	private static readonly byte[] InverseSBox;
	private static readonly byte[] RoundConstants;
	private static readonly byte[] Mul9;
	private static readonly byte[] Mul11;
	private static readonly byte[] Mul13;
	private static readonly byte[] Mul14;
	public ManagedAes()
	{
		KeySizeValue = 256;
		LegalKeySizesValue = new KeySizes[1]
		{
			new KeySizes(128, 256, 64)
		};
		BlockSizeValue = 128;
		LegalBlockSizesValue = new KeySizes[1]
		{
			new KeySizes(128, 128, 0)
		};
		FeedbackSizeValue = 128;
		ModeValue = CipherMode.CBC;
		PaddingValue = PaddingMode.PKCS7;
	}
	public override ICryptoTransform CreateDecryptor(byte[] key, byte[] iv)
	{
		if (key == null)
		{
			throw new ArgumentNullException("key");
		}
		if (iv == null)
		{
			throw new ArgumentNullException("iv");
		}
		if (ModeValue != CipherMode.CBC)
		{
			throw new CryptographicException("Only CBC mode is supported.");
		}
		return new AesDecryptor(key, iv, PaddingValue);
	}
	public override ICryptoTransform CreateEncryptor(byte[] key, byte[] iv)
	{
		throw new NotSupportedException("ManagedAes decrypts only.");
	}
	public override void GenerateIV()
	{
		IVValue = RandomBytes(16);
	}
	public override void GenerateKey()
	{
		KeyValue = RandomBytes(KeySizeValue / 8);
	}
	private static byte[] RandomBytes(int length)
	{
		byte[] bytes = new byte[length];
		RandomNumberGenerator.Fill(bytes);
		return bytes;
	}
	private static byte[] Invert(byte[] table)
	{
		byte[] inverse = new byte[256];
		for (int i = 0; i < 256; i++)
		{
			inverse[table[i]] = (byte)i;
		}
		return inverse;
	}
	private static byte[] BuildSBox()
	{
		byte[] table = new byte[256];
		for (int i = 0; i < 256; i++)
		{
			byte inverse = Inverse((byte)i);
			int value = inverse;
			value ^= ((inverse << 1) | (inverse >> 7));
			value ^= ((inverse << 2) | (inverse >> 6));
			value ^= ((inverse << 3) | (inverse >> 5));
			value ^= ((inverse << 4) | (inverse >> 4));
			table[i] = (byte)(value ^ 0x63);
		}
		return table;
	}
	private static byte Inverse(byte value)
	{
		if (value == 0)
		{
			return 0;
		}
		for (int i = 0; i < 256; i++)
		{
			if (Multiply(value, (byte)i) == 1)
			{
				return (byte)i;
			}
		}
		return 0;
	}
	private static byte[] BuildRoundConstants()
	{
		byte[] constants = new byte[10];
		byte value = 1;
		for (int i = 0; i < constants.Length; i++)
		{
			constants[i] = value;
			value = Multiply(value, 2);
		}
		return constants;
	}
	private static byte[] BuildMultiplyTable(byte factor)
	{
		byte[] table = new byte[256];
		for (int i = 0; i < 256; i++)
		{
			table[i] = Multiply((byte)i, factor);
		}
		return table;
	}
	private static byte Multiply(byte a, byte b)
	{
		int i = a;
		int product = 0;
		while (b != 0)
		{
			if ((b & 1) != 0)
			{
				product ^= i;
			}
			bool highBit = (i & 0x80) != 0;
			i = ((i << 1) & 0xFF);
			if (highBit)
			{
				i ^= 27;
			}
			b >>= 1;
		}
		return (byte)product;
	}
	static ManagedAes()
	{
		SBox = BuildSBox();
		InverseSBox = Invert(SBox);
		RoundConstants = BuildRoundConstants();
		Mul9 = BuildMultiplyTable(9);
		Mul11 = BuildMultiplyTable(11);
		Mul13 = BuildMultiplyTable(13);
		Mul14 = BuildMultiplyTable(14);
	}
}
