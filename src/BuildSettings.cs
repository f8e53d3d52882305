/// <summary>
/// The settings of this build. The edition is chosen when building (-p:Edition=Google|Amazon|Nook,
/// Google when unset): Google and Amazon use their own store, Nook has none.
/// </summary>
public class BuildSettings
{
	public static readonly BuildSettings Current = new BuildSettings();

#if EDITION_AMAZON
	public ProgramEdition.Platforms Platform = ProgramEdition.Platforms.ANDROID_AMAZON;
	public InAppPurchaseProvider InAppProvider = InAppPurchaseProvider.Amazon;
#elif EDITION_NOOK
	public ProgramEdition.Platforms Platform = ProgramEdition.Platforms.ANDROID_NOOK;
	public InAppPurchaseProvider InAppProvider = InAppPurchaseProvider.None;
#else
	public ProgramEdition.Platforms Platform = ProgramEdition.Platforms.ANDROID_GOOGLE;
	public InAppPurchaseProvider InAppProvider = InAppPurchaseProvider.Google;
#endif

	/// <summary>
	/// The store's licence key; none is set.
	/// </summary>
	public string AndroidPublicKey = string.Empty;
}
