/// <summary>
/// LZF decompression for the data the server sends compressed (PhpManagerUtil.LZFDecompress).
/// </summary>
public class Lzf
{
	public class LZF
	{
		/// <summary>
		/// Expands input[0..inputLength) into output and returns the number of bytes written, or 0
		/// when the data is broken or does not fit in outputLength. A control byte under 32 starts a
		/// run of (ctrl + 1) literal bytes; any other is a back reference of (ctrl >> 5) + 2 bytes
		/// (7 means a further length byte follows) at offset ((ctrl & 31) << 8) + next byte + 1
		/// back from the current output position.
		/// </summary>
		public int Decompress(byte[] input, int inputLength, byte[] output, int outputLength)
		{
			int ip = 0;
			int op = 0;
			while (ip < inputLength)
			{
				int ctrl = input[ip++];
				if (ctrl < 32)
				{
					int len = ctrl + 1;
					if (op + len > outputLength || ip + len > inputLength)
						return 0;
					for (int i = 0; i < len; ++i)
						output[op++] = input[ip++];
				}
				else
				{
					int len = ctrl >> 5;
					if (len == 7)
					{
						if (ip >= inputLength)
							return 0;
						len += input[ip++];
					}
					len += 2;
					if (ip >= inputLength)
						return 0;
					int back = op - ((ctrl & 31) << 8) - 1 - input[ip++];
					if (back < 0 || op + len > outputLength)
						return 0;
					for (int i = 0; i < len; ++i)
						output[op++] = output[back++];
				}
			}
			return op;
		}
	}
}
