/*
 * Represents a store entry granted without payment, such as watching a video ad or visiting a
 * social page. Each one completes through GRInAppPurchase.GetFreebie, the same path as a paid
 * purchase.
 */
using UnityEngine;

public class FreebieItem : StoreItem
{
	public FreebieType type { get; protected set; }
	public override bool available 
	{ 
		get 
		{ 
			// A video freebie stays available whenever an ad is ready, even after it has been
			// claimed; any other freebie disappears once purchased.
			return type != FreebieType.VIDEO ? !purchased : GRAds.videoAvailable;
		} 
	}
	public const string facebookURL = "https://social-page.example/studio";
	public const string twitterURL = "https://microblog-page.example/studio";

	public FreebieItem(ObfuscatedFile f, FreebieItemSettings settings)
		: base(f, settings.id)
	{
		title = settings.title;
		description = settings.description;
		buyText = settings.buyText;
		amount = settings.amount;
		icon = settings.icon;
		type = settings.type;
	}

	public override void Purchase()
	{
		if (type == FreebieType.VIDEO)
		{
			GRAds.ShowVideoAd(OnVideoWatched);
			return;
		}
		if (type == FreebieType.FACEBOOK)
		{
			Application.OpenURL(facebookURL);
		}
		else if (type == FreebieType.TWITTER)
		{
			Application.OpenURL(twitterURL);
		}
		GRInAppPurchase.GetFreebie(this);
	}

	protected void OnVideoWatched(bool success)
	{
		GRInAppPurchase.GetFreebie(success ? this : null);
	}
}
