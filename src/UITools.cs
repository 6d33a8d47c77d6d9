/// <summary>
/// One-line setters for a label's text and a sprite's name.
/// </summary>
public static class UITools
{
	public static void ChangeText(UILabel label, string text)
	{
		label.text = text;
	}

	public static void ChangeSprite(UISprite sprite, string spriteName)
	{
		sprite.spriteName = spriteName;
	}
}
