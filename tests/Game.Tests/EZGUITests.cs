/*
 * Builds a PopupPanel by hand and wires its two buttons to the panel's handlers by method name. It
 * checks that BringIn shows the message, and that a press reports the button's index and hides the
 * panel.
 */
using UnityEngine;
using Xunit;

// EZ GUI panels and buttons as the game's scripts wire them.
[Collection("engine")]
public class EZGUITests
{
	[Theory]
	[InlineData("m_button1", 0)]
	[InlineData("m_button2", 1)]
	public void PopupPanel_ShowsItsMessageAndReportsThePressedButton(string button, int id)
	{
		Fresh.Engine();
		GameObject go = new GameObject("popup");
		PopupPanel panel = go.AddComponent<PopupPanel>();
		panel.m_panelPopup = new GameObject("panel").AddComponent<UIPanel>();
		panel.m_textMessage = new GameObject("message").AddComponent<SpriteText>();
		panel.m_textButton1 = new GameObject("text1").AddComponent<SpriteText>();
		panel.m_textButton2 = new GameObject("text2").AddComponent<SpriteText>();
		panel.m_button1 = Button(panel, "m_button1", "OnButton1");
		panel.m_button2 = Button(panel, "m_button2", "OnButton2");
		// -1 is neither index, so a press that never reaches the callback fails the Equal.
		int pressed = -1;
		panel.BringIn("Leave the guild?", "Yes", "No", i => pressed = i);
		EngineLoop.Frame();
		Assert.Contains(EZGUIHost.VisibleTexts(), t => t.Text == "Leave the guild?");
		Assert.True(panel.m_panelPopup.IsShown);
		Assert.True(EZGUIHost.Press(button));
		Assert.Equal(id, pressed);
		Assert.False(panel.m_panelPopup.IsShown);
		Fresh.Engine();
	}

	// The inspector's wiring of a button to the panel's handler.
	static UIButton Button(PopupPanel panel, string name, string method)
	{
		UIButton b = new GameObject(name).AddComponent<UIButton>();
		// The button calls the named method on the panel, so the name must match a method that
		// PopupPanel has.
		b.scriptWithMethodToInvoke = panel;
		b.methodToInvoke = method;
		return b;
	}
}
