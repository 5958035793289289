using System.Collections.Generic;
using Xunit;

// The patch lists and the compressed data the patch and the server send.
[Collection("engine")]
public class PatchTests
{
	[Fact]
	public void PatchList_ParsesFieldsByPositionAndSkipsBlankLines()
	{
		Dictionary<string, NuPatchInfo> list = NuPatchInfo.Parse("tex_a.jpg 0a1b 1200 800 64 32 9f9f\r\n\ntex_b.jpg 77 x\n");
		Assert.Equal(2, list.Count);
		NuPatchInfo a = list["tex_a.jpg"];
		Assert.Equal("0a1b", a.md5);
		Assert.Equal(1200, a.size);
		Assert.Equal(800, a.zip_size);
		Assert.Equal(64, a.width);
		Assert.Equal(32, a.height);
		Assert.Equal("9f9f", a.zip_md5);
		Assert.Equal(0, list["tex_b.jpg"].size);
		Assert.Equal(string.Empty, list["tex_b.jpg"].zip_md5);
	}

	[Fact]
	public void Lzf_ExpandsLiteralsAndOverlappingBackReferences()
	{
		// "ab", then 12 bytes (long form: 7 + 3 + 2) copied from 2 back, overlapping what it writes
		byte[] packed = { 1, (byte)'a', (byte)'b', 7 << 5, 3, 1 };
		byte[] output = new byte[20];
		int n = new Lzf.LZF().Decompress(packed, packed.Length, output, output.Length);
		Assert.Equal("ababababababab", System.Text.Encoding.ASCII.GetString(output, 0, n));

		Assert.Equal(0, new Lzf.LZF().Decompress(packed, packed.Length, output, 10));
		byte[] before = { 0, (byte)'a', 1 << 5, 5 };
		Assert.Equal(0, new Lzf.LZF().Decompress(before, before.Length, output, output.Length));
	}
}
