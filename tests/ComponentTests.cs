/*
 * Checks two UI components on their own, each built on a bare GameObject after an engine reset.
 * The first is an ad button that shows a config's icon and badge, and on click opens and records
 * the config's link. The second is a disconnect timer label that formats a number of seconds.
 */
using ProtoModels;
using UnityEngine;
using Xunit;

// Components that another screen would hold; nothing in this program shows an ad bar or loses a connection.
public class ComponentTests
{
	[Fact]
	public void AdItemButtonShowsItsImagesAndOpensAndReportsItsLink()
	{
		Engine.Reset();
		AdItemButton button = new GameObject("Ad").AddComponent<AdItemButton>();
		// Init sets the sprite on the button's own object, so a UISprite has to be there before
		// Init. The badge is a separate child sprite.
		button.gameObject.AddComponent<UISprite>();
		button.badge = new GameObject("Badge").AddComponent<UISprite>();
		button.badge.transform.parent = button.transform;
		AdConfigModel ad = new AdConfigModel() { iconImage = "icon_bowling", badgeImage = "badge_new", actionLink = "https://example.com/bowling" };

		button.Init(ad);
		Assert.Equal("icon_bowling", button.GetComponent<UISprite>().spriteName);
		Assert.Equal("badge_new", button.badge.spriteName);
		Assert.True(button.badge.gameObject.activeSelf);

		button.gameObject.SendMessage("OnClick");
		Assert.Equal(new string[] { "https://example.com/bowling" }, Application.openedUrls);
		Assert.Equal(new AdConfigModel[] { ad }, BehaviourSingleton<AdBundle>.instance.clicks);

		// A config with no badge image and an empty link hides the badge. A click then adds
		// neither an opened URL nor a click record, so each list still holds one entry.
		button.Init(new AdConfigModel() { iconImage = "icon_golf", actionLink = "" });
		Assert.False(button.badge.gameObject.activeSelf);
		button.gameObject.SendMessage("OnClick");
		Assert.Single(Application.openedUrls);
		Assert.Single(BehaviourSingleton<AdBundle>.instance.clicks);
	}

	[Fact]
	public void DisconnectTimerShowsWholeSecondsAndNeverANegativeTime()
	{
		Engine.Reset();
		DisconnectMessageController controller = new GameObject("Disconnected").AddComponent<DisconnectMessageController>();
		controller.timer = controller.gameObject.AddComponent<UILabel>();

		// 5.9 seconds shows as 0:5, so the fraction is dropped rather than rounded, and -2 is
		// shown as 0:0.
		controller.UpdateTimer(5.9f);
		Assert.Equal("0:5", controller.timer.text);
		controller.UpdateTimer(-2);
		Assert.Equal("0:0", controller.timer.text);
	}
}
