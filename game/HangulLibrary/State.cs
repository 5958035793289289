/*
 * Names the Hangul initial, medial and final positions Cho, Jung and Jong, numbered 0 to 2.
 */
namespace HangulLibrary
{
	public enum State
	{
		Cho = 0,
		Jung = 1,
		Jong = 2
	}
}
