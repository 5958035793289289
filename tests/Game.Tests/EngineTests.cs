using UnityEngine;
using Xunit;

// The frame loop of the engine stand-in running scripts of the game.
[Collection("engine")]
public class EngineTests
{
	[Fact]
	public void Scripts_RunAwakeStartUpdateAndCoroutinesThroughTheFrames()
	{
		Fresh.Engine();
		GameObject go = new GameObject("button");
		go.AddComponent<FishButtonHelper>();		// Awake takes the button it requires
		EventMark mark = go.AddComponent<EventMark>();
		mark.m_textEvent = new GameObject("text").AddComponent<SpriteText>();
		mark.m_textEvent.SetColor(Color.white);
		EngineLoop.Frame();		// Start: the button's input delegate, the fade coroutine
		EngineLoop.Frame();		// the fade coroutine starts over at alpha 0
		float alpha = mark.m_textEvent.color.a;
		Assert.InRange(alpha, 0.01f, 0.2f);

		POINTER_INFO press = new POINTER_INFO();
		press.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		go.GetComponent<UIButton>().OnInput(press);
		for (int i = 0; i < 30; ++i) EngineLoop.Frame();	// Update grows the pressed button in 0.3 s
		Assert.Equal(1.2f, go.transform.localScale.x, 3);
		Assert.True(mark.m_textEvent.color.a > alpha);
		Fresh.Engine();
	}
}
