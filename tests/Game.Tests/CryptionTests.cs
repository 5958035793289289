/*
 * Round-trips bytes through the two ciphers and checks their comparisons. It then shows a tampered
 * protected integer reading as zero and sending the running engine back to the first scene. The
 * class sits in the engine collection because that last test resets and drives global engine
 * state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The byte ciphers that keep the game's protected values in memory.
[Collection("engine")]
public class CryptionTests
{
	[Fact]
	public void Cryption2_DecodesWhatItEncodedAndComparesReversed()
	{
		byte[] raw = { 0, 1, 250, 255, 7, 7, 7 };
		byte[] enc = BCryption2.Instance.Encode(raw);
		// Encoding adds two bytes: seven bytes in, nine out.
		Assert.Equal(raw.Length + 2, enc.Length);
		Assert.Equal(raw, BCryption2.Instance.Decode(enc));
		byte[] rev = (byte[])raw.Clone();
		System.Array.Reverse(rev);
		Assert.True(BCryption2.Instance.CompareEncAndReverse(enc, rev));
		// The raw bytes are not a palindrome, so only the reversed copy matches the encoded form.
		Assert.False(BCryption2.Instance.CompareEncAndReverse(enc, raw));
	}

	[Fact]
	public void Cryption_KeyWrapsAroundTheTable()
	{
		byte[] raw = new byte[20];
		for (int i = 0; i < raw.Length; ++i) raw[i] = (byte)(i * 13);
		byte[] enc = BCryption.Encode(250, raw);
		byte[] buf = new byte[raw.Length];
		Assert.Equal(raw, BCryption.Decode(250, enc, ref buf));
		Assert.True(BCryption.Compare(raw, 250, enc));
		Assert.True(BCryption.Compare(250, enc, 250, enc));
	}

	[Fact]
	public void TamperedValue_ReadsAsZeroAndSendsTheGameBackToTheFirstScene()
	{
		Fresh.Engine();
		EngineLoop.RegisterScene(UnityScene.First, typeof(FirstScene));
		BCryptInt gold = new BCryptInt(true, 4200);
		Assert.Equal(4200, gold.val);
		gold.Test();
		Assert.Equal(0, gold.val);
		for (int i = 0; i < 5; ++i) EngineLoop.Frame();
		Assert.Equal(UnityScene.First, SceneManager.GetActiveScene().name);
		Fresh.Engine();
	}
}
