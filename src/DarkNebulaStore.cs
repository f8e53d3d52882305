using Beltalix;
using UnityEngine;

/// <summary>
/// Abstraction layer that connects to the store api
/// </summary>
public class DarkNebulaStore {
	
	private static DarkNebulaStore _instance = null;
	/// <summary>
	/// In-App-Store purchases enabled?
	/// </summary>
	public static bool Enabled = (BuildSettings.Current.InAppProvider != InAppPurchaseProvider.None);
	
	public delegate void PurchaseFinishedHandler(string pId);
	/// <summary>
	/// This event will dispatch if purchase succeeds.
	/// </summary>
	public event PurchaseFinishedHandler onPurchaseFinished;
	
	public delegate void PurchaseFailedHandler(bool pCanceled, string pId, string pMessage);
	/// <summary>
	/// This event will dispatch if purchase fails.
	/// </summary>
	public event PurchaseFailedHandler onPurchaseFailed;
	
	/// <summary>
	/// Contains the identifier for the "UnlockAllLevels" product.
	/// </summary>
	private static string ProductIdUnlockAllLevels = "darknebula.ep1.unlockalllevels";
	
	/// <summary>
	/// Has the user purchased the "UnlockAllLevels" product?
	/// </summary>
	private static bool _hasPurchasedUnlockAllLevels = false;
	
	/// <summary>
	/// Reached only through Instance. It sets the store options and then starts the asynchronous
	/// restore.
	/// </summary>
	private DarkNebulaStore() {
		ProgramEdition.platform = BuildSettings.Current.Platform;
		
		// Android only, set the public key
		PurchaseManager.Options.Set("Android.PublicKey",(string)BuildSettings.Current.AndroidPublicKey, true);
		// Android only flag This needs to be run before initialization if you want to enable security features
		PurchaseManager.Options.Set("Android.UseAmazonAppstore",(bool)(BuildSettings.Current.InAppProvider==InAppPurchaseProvider.Amazon), true);
		
		// Restore any previous purchases
		Debug.Log("RestorePurchases");
		// Until this callback runs, HasUnlockedAllLevels returns false. pSuccess is not checked;
		// the result rests only on HasPurchased.
		PurchaseManager.Instance.RestorePurchases(delegate(bool pSuccess) {
			Debug.Log("RestorePurchases Completed");
			if (PurchaseManager.Instance.HasPurchased(ProductIdUnlockAllLevels)) {
				Debug.Log("HasPurchased " + ProductIdUnlockAllLevels);
				_hasPurchasedUnlockAllLevels = true;
				UserSettings.I.SetIsPayingUser(true);
			}else{
				UserSettings.I.SetIsPayingUser(false);
				Debug.Log("Has not Purchased " + ProductIdUnlockAllLevels);
			}
		});
	}
	
	/// <summary>
	/// Lazily created on first access, with no locking. Init does nothing, so calling
	/// Instance.Init() only forces this creation and the restore.
	/// </summary>
	public static DarkNebulaStore Instance {
		get {
			if (_instance == null) {
				_instance = new DarkNebulaStore();
			}
			return _instance;	
		}	
	}
	
	public void Init() {
	}
	
	public void TryPurchaseUnlockAllLevels() {
		// Already owned: no store call is made, and listeners get onPurchaseFinished with an empty
		// transaction id.
		if (_hasPurchasedUnlockAllLevels) {
			Debug.LogWarning("Attempted to purchase UnlockAllLevels when user already has it");
			//Fake OnFinished so we can advance to the next state.
			OnFinished(ProductIdUnlockAllLevels, string.Empty);
		} else {
			string productId = ProductIdUnlockAllLevels;
			Debug.Log("Attempting to buy UnlockAllLevels");
			PurchaseManager.Instance.Purchase(productId, 1, new PurchaseManager.PurchaseSuccessHandler(OnFinished), new PurchaseManager.PurchaseFailedHandler(OnError));
		}
	}
	
	private void OnFinished(string pId, string pTransactionId) {
		Debug.Log("Finished purchasing " + pId);
		if (pId == ProductIdUnlockAllLevels) {
			_hasPurchasedUnlockAllLevels = true;
		}
		// Marks a paying user for any finished product id, not only the unlock product.
		UserSettings.I.SetIsPayingUser(true);
		if (onPurchaseFinished != null) {
			onPurchaseFinished(pId);
		}
	}
		
	/// <summary>
	/// Both cancellation and failure raise onPurchaseFailed; listeners tell them apart by
	/// pCanceled.
	/// </summary>
	private void OnError(bool pCanceled, string pId, string pMessage) {
		if (pCanceled) {
			Debug.Log("Canceled purchasing " + pMessage);
		} else {
			Debug.Log("Error purchasing " + pMessage);
		}
		if (onPurchaseFailed != null) {
			onPurchaseFailed(pCanceled, pId, pMessage);
		}
	}
	
	public static bool HasUnlockedAllLevels() {
		// Never reset to false once set.
		return _hasPurchasedUnlockAllLevels;
	}
}
