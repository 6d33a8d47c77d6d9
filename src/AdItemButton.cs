using ProtoModels;
using UnityEngine;

/// <summary>
///     Button for a single ad item. Clicking it opens the item's action link
///     through GGSupportMenu.OpenStoreUrl and reports the click to AdBundle.
/// </summary>
public class AdItemButton : MonoBehaviour
{
    /// <summary>
    /// Set by Init; OnClick does nothing until Init has supplied a model.
    /// </summary>
    AdConfigModel model;
    UISprite sprite;

    public UISprite badge;

    public void Init(AdConfigModel model)
    {
        this.model = model;
        sprite = transform.GetComponent<UISprite>();
        UITools.ChangeSprite(sprite, model.iconImage);

        // The badge sprite is optional, and only the icon is set when it is not assigned.
        if (badge == null)
            return;

        if (!string.IsNullOrEmpty(model.badgeImage))
        {
            UITools.ChangeSprite(badge, model.badgeImage);
            badge.cachedGameObject.SetActive(true);
        }
        else
            badge.cachedGameObject.SetActive(false);
    }

    public void OnClick()
    {
        // Clicks are ignored until a model with a non-empty action link is present.
        if (model == null || string.IsNullOrEmpty(model.actionLink))
            return;

        GGSupportMenu.instance.OpenStoreUrl(model.actionLink, ConfigBase.instance.rateProvider);
        BehaviourSingleton<AdBundle>.instance.ReportAdClick(model);
    }
}
