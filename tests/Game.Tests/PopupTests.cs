using UnityEngine;
using Xunit;

// The pop-up stack and the queue of pop-ups that wait for each other.
[Collection("engine")]
public class PopupTests
{
	[Fact]
	public void PriorityQueue_OpensTheNextPopupOnlyWhenTheStackIsEmpty()
	{
		Fresh.Engine();
		PopupCamera first = PopupCamera.Instantiate();
		PopupCamera second = PopupCamera.Instantiate();
		PopupPriorityManager.ShowRequest(first);
		PopupPriorityManager.ShowRequest(second);
		PopupPriorityManager.ShowRequest(first);

		PopupPriorityManager.Update();
		Assert.Equal(1, PopupCameraManager.StackSize);
		Assert.Same(first.GetCamera(), UIManager.instance.uiCameras[0].camera);
		PopupPriorityManager.Update();
		Assert.Equal(1, PopupCameraManager.StackSize);

		first.HideForce();
		Assert.Equal(0, PopupCameraManager.StackSize);
		PopupPriorityManager.Update();
		Assert.Equal(1, PopupCameraManager.StackSize);
		Assert.Same(second.GetCamera(), UIManager.instance.uiCameras[0].camera);
		PopupPriorityManager.Update();
		second.HideForce();
		PopupPriorityManager.Update();
		Assert.Equal(0, PopupCameraManager.StackSize);
		Fresh.Engine();
	}

	[Fact]
	public void Stack_KeepsHighPriorityOnTopAndTheBackKeyClosesTheTop()
	{
		Fresh.Engine();
		PopupCamera a = PopupCamera.Instantiate();
		PopupCamera high = PopupCamera.Instantiate();
		PopupCamera b = PopupCamera.Instantiate();
		PopupCameraManager.Push(a, "a");
		PopupCameraManager.PushHighPriority(high, "high");
		PopupCameraManager.Push(b, "b");
		Assert.Equal(3, PopupCameraManager.StackSize);
		Assert.Same(high.GetCamera(), UIManager.instance.uiCameras[0].camera);
		Assert.True(high.GetCamera().depth > b.GetCamera().depth);

		PopupCameraManager.Escape();
		EngineLoop.Frame();
		Assert.Equal(2, PopupCameraManager.StackSize);
		Assert.Same(b.GetCamera(), UIManager.instance.uiCameras[0].camera);
		PopupCameraManager.Pop(b);
		Assert.Same(a.GetCamera(), UIManager.instance.uiCameras[0].camera);
		Fresh.Engine();
	}

	// A normal pop-up opened while only a high-priority one is shown gives the UI camera back to the
	// scene when both are closed, not to the closed high-priority pop-up's camera.
	[Fact]
	public void Stack_NormalPopupOpenedUnderAHighPriorityOneRestoresTheUICamera()
	{
		Fresh.Engine();
		Camera ui = UIManager.instance.uiCameras[0].camera;
		PopupCamera high = PopupCamera.Instantiate();
		PopupCamera normal = PopupCamera.Instantiate();
		PopupCameraManager.PushHighPriority(high, "high");
		PopupCameraManager.Push(normal, "normal");
		Assert.Same(high.GetCamera(), UIManager.instance.uiCameras[0].camera);

		PopupCameraManager.Pop(high);
		Assert.Same(normal.GetCamera(), UIManager.instance.uiCameras[0].camera);
		PopupCameraManager.Pop(normal);
		Assert.Same(ui, UIManager.instance.uiCameras[0].camera);
		Fresh.Engine();
	}

	// The level-up reward with one item, its icon not yet come when the popup is filled: the item's
	// name and count show.
	[Fact]
	public void LevelUpReward_OneItemShowsItsNameAndCountBeforeItsIcon()
	{
		Fresh.Engine();
		PopupLevelUpRewardItemCamera popup = PopupLevelUpRewardItemCamera.Instantiate();
		EngineLoop.Frame();
		LevelUpRewardData reward = new LevelUpRewardData();
		FishingItem gold = new FishingItem();
		gold.m_strItemID = GameData.GOLD_ID;
		gold.m_iCount = 500;
		reward.list_item.Add(gold);

		popup.Init(reward);
		Assert.Equal(GameData.GOLD_ID, popup.m_textItemName1.Text);
		Assert.Equal("x 500", popup.m_textItemCount1.Text);
		Fresh.Engine();
	}
}
