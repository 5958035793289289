/*
 * Drives the static ModVars and ModUtil calls, whose flags and named values outlive the test. Flag
 * 40 is therefore cleared at the end, and the "engine" collection keeps these tests from running
 * in parallel.
 */
using Xunit;

// The mod library (ModVars, ModMisc): flags 0-61 over two words, named settings in the shared JSON object, bit masks.
[Collection("engine")]
public class ModTests
{
	[Fact]
	public void FlagsNamedSettingsAndMasks()
	{
		ModVars.SetFlag(40, true);
		Assert.True(ModVars.GetFlag(40));
		Assert.False(ModVars.GetFlag(9));
		ModVars.ToggleFlag(61);
		Assert.True(ModVars.GetFlag(61));
		// Flag 62 lies past the 0-61 range of the two words, so after setting it GetFlag still
		// reads false.
		ModVars.SetFlag(62, true);
		Assert.False(ModVars.GetFlag(62));
		ModVars.SetFlag(40, false);
		Assert.False(ModVars.GetFlag(40));

		ModVars.SetInt("mod_level", 17);
		ModVars.SetString("mod_name", "reel");
		ModVars.SetBool("mod_on", true);
		Assert.Equal(17, ModVars.GetInt("mod_level"));
		Assert.Equal("reel", ModVars.GetString("mod_name"));
		Assert.True(ModVars.GetBool("mod_on"));
		Assert.Equal(0, ModVars.GetInt("mod_missing"));

		// Bits 0 and 3 give 0x9, and 40 adds nothing to the 32-bit mask. With false, the one
		// shared bit in 0x8 passes; with true, every mask bit is needed.
		uint mask = ModUtil.MappedBitMaskCreate(0, 3, 40);
		Assert.Equal(0x9u, mask);
		Assert.True(ModUtil.MappedBitMaskTest(0x8u, mask, false));
		Assert.False(ModUtil.MappedBitMaskTest(0x8u, mask, true));
		uint modes = ModUtil.FishModeSet(0, ModUtil.MU_FISHMODE.BOSS_FISH, true);
		Assert.True(ModUtil.FishModeCheck(modes, false, ModUtil.MU_FISHMODE.BOSS_FISH, ModUtil.MU_FISHMODE.GOD_FISH));
		Assert.False(ModUtil.FishModeCheck(modes, true, ModUtil.MU_FISHMODE.BOSS_FISH, ModUtil.MU_FISHMODE.GOD_FISH));
	}
}
