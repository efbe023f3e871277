/*
 * Registers four store product IDs, attaches static handlers for store events, loads the store and
 * keeps itself across scenes. The Buy methods only forward one product ID to the shared purchase
 * manager. Purchased or restored transactions reach PlayMaker by putting the product and
 * transaction IDs, joined by an asterisk, into shared event data and broadcasting a purchase
 * event. Failed transactions show a native error popup and broadcast a failure event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IAPManager : MonoBehaviour
{
	#region vqmm
	public const string Pack1 = "vn.seltarex.vqmm.pack1";
	public const string Pack2 = "vn.seltarex.vqmm.pack2";
	public const string Pack3 = "vn.seltarex.vqmm.pack3";
	public const string Pack4 = "vn.seltarex.vqmm.pack4";
	#endregion

	private static bool _isInitialized = false;

	// Use this for initialization
	private void Start()
	{
		#region vqmm
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(Pack1);
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(Pack2);
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(Pack3);
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.AddProductId(Pack4);
		#endregion
		
		//subscribing for verification event
		IOSInAppPurchaseManager.OnVerificationComplete += HandleOnVerificationComplete;

		//subscribing for billing events
		IOSInAppPurchaseManager.OnStoreKitInitComplete += OnStoreKitInitComplete;
		IOSInAppPurchaseManager.OnTransactionComplete += OnTransactionComplete;
		IOSInAppPurchaseManager.OnRestoreComplete += OnRestoreComplete;
		
		_isInitialized = true;
		
		// The store loads after the handlers are attached, so the init-complete callback can reach
		// OnStoreKitInitComplete.
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.LoadStore(); 
		DontDestroyOnLoad(this);
	}

	#region vqmm
	public void BuyPack1()
	{
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct(Pack1);
	}
	public void BuyPack2()
	{
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct(Pack2);
	}
	public void BuyPack3()
	{
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct(Pack3);
	}
	public void BuyPack4()
	{
		ISN_Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct(Pack4);
	}
	#endregion

	#region some function

	private static void UnlockProducts(string productIdentifier, string transId)
	{
		#region vqmm
		// Receivers read this string when the broadcast below reaches them, so it must be set
		// first. For example, product A with transaction 7 gives A*7.
		Fsm.EventData.StringData = productIdentifier + "*" + transId;
		PlayMakerFSM.BroadcastEvent("IAP / Purchased");
		#endregion
	}

	private static void OnTransactionComplete(IOSStoreKitResult result)
	{
		switch (result.State)
		{
			case InAppPurchaseState.Purchased:
			// Restored transactions unlock exactly like new purchases.
			case InAppPurchaseState.Restored:
				UnlockProducts(result.ProductIdentifier, result.TransactionIdentifier);
				break;
			case InAppPurchaseState.Deferred:
				break;
			case InAppPurchaseState.Failed:
				break;
		}

		// Deferred and any other states pass through without action. Only failures reach this
		// popup and the failure event.
		if(result.State == InAppPurchaseState.Failed)
		{
			IOSNativePopUpManager.showMessage("Transaction Failed", "Error code: " + result.Error.Code + "\n" + result.Error.Description);

            PlayMakerFSM.BroadcastEvent("IAP / Purchased Fail");
		}
	}
	
	private static void OnRestoreComplete(IOSStoreKitRestoreResult res)
	{
		if(res.IsSucceeded)
		{
		}
	}
	
	private static void HandleOnVerificationComplete(IOSStoreKitVerificationResponse response)
	{
	}
	
	private static void OnStoreKitInitComplete(ISN_Result result)
	{
		if(result.IsSucceeded) 
		{
			int count = 0;
			foreach(IOSProductTemplate tpl in ISN_Singleton<IOSInAppPurchaseManager>.instance.Products) 
			{
				if(tpl.IsAvaliable) 
				{
					count++;
				}
			}
		}
	}
    #endregion
}
