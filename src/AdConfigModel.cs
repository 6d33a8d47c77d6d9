/*
 * Holds three strings for an ad: an icon image, a badge image and an action link.
 */
namespace ProtoModels
{
	public class AdConfigModel
	{
		public string iconImage;
		public string badgeImage;
		public string actionLink;
	}
}
