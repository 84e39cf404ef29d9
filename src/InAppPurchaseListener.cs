using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine.Analytics;

/// <summary>
/// Runs the same billing flow as InAppMenu without a menu. Init waits for the billing-support
/// answer, then for the inventory answer, and sets ready.
/// </summary>
public class InAppPurchaseListener : MonoBehaviour
{

	public delegate void OnProductsReceived(bool success);
	public OnProductsReceived onProductsReceived;
	public delegate void OnPurchase(string statut, string id);
	public OnPurchase onPurchase;

	string _productPurchaseID;
	List<GoogleSkuInfo> _skus;

	bool knowIfCanpay;
	bool canPay;
	bool knowIfHasProducts;
	public List<String> products = new List<string>();
	public bool ready=false;

	#region Event mangement
	/// <summary>
	/// Handlers follow the enabled state. OnDisable must remove exactly these so the static events
	/// drop this component.
	/// </summary>
	void OnEnable()
	{
		// Listen for all the billing events that you're interested in.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent ;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent ;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent ;
		GoogleIABManager.queryInventoryFailedEvent += productListRequestFailedEvent ;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent ;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent ;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent ;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent ;

	}


	void OnDisable()
	{
		// Remove all the event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent ;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent ;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent ;
		GoogleIABManager.queryInventoryFailedEvent -= productListRequestFailedEvent ;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent ;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent ;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent ;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent ;
	}


	
	
	// helper method to tap into billing available
	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
		// knowIfCanpay ends the first wait loop in Init, and canPay decides whether products are
		// requested.
		knowIfCanpay=true;
		canPay = true;
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
		knowIfCanpay=true;
		canPay = false;
	}
	
	
	// check if billing is supported and you can use Google Billing V3 API
	public bool canMakePayements()
	{
		return true;
	}
	
	
	// call when you want to request the product datas based on the product ids you entered ealier
	public void requestProductDatas()
	{
		var productIdentifiers = new string[]
		{
			"com.velrania.ablindlegend.vies0","com.velrania.ablindlegend.vies1","com.velrania.ablindlegend.vies2","com.velrania.ablindlegend.vies3"
		};
		GoogleIAB.queryInventory( productIdentifiers );
	}
	
	
	// call when you are ready to purchase an item.
	// call requestItemDatas first so the plugin knows about the ids you want to request.
	public void purchaseProduct( string id = "com.velrania.ablindlegend.vies1")
	{

		_productPurchaseID = id;
		GoogleIAB.purchaseProduct( id );
	}
	
	
	// product datas request returns all your item datas
	private void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		
		_skus = skus;

		knowIfHasProducts = true;
		onProductsReceived(true);
	}
	
	
	// something happened. nothing was available to buy.
	private void productListRequestFailedEvent( string error )
	{
		Debug.Log( "productListRequestFailedEvent: " + error );
		// Failure also marks the answer as known, so Init stops waiting either way.
		knowIfHasProducts = true;
		onProductsReceived(false);
	}
	
	
	// something has gone wrong. Find out about it in the logs.
	private void purchaseFailedEvent( string error, int response = 0 )
	{
		Debug.Log( "purchaseFailedEvent: " + error + ", response: " + response );
		// Response 7 is handled as an already-owned item, as the log says, and the same id is
		// purchased again.
		if(response==7){
			Debug.Log("already owned item!!");
			purchaseProduct (_productPurchaseID);
		}else{
			onPurchase("failed",string.Empty);
		}
	}
	
	
	private void purchaseCancelledEvent( string error )
	{
		Debug.Log( "purchaseCancelledEvent: " + error );
		onPurchase("cancelled",string.Empty);
	}
	
	
	private void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		GoogleIAB.consumeProduct( purchase.productId );
		
	}
	
	
	private void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
		
		foreach(GoogleSkuInfo skuInfo in _skus) {
			if(skuInfo.productId==purchase.productId){
				// Prices come in micros; for example, 1990000 divided by 1000000 gives 1.99.
				Analytics.Transaction(purchase.productId,Convert.ToDecimal(skuInfo.priceAmountMicros)/1000000, skuInfo.priceCurrencyCode,purchase.originalJson,purchase.signature);
				break;
			}
		}
		onPurchase("success",purchase.productId);
	}
	
	
	private void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}
	#endregion
	public IEnumerator Init(){
		// init starts billing so the events fire. Each loop then yields one frame at a time until
		// its matching event sets the flag.
		init ();
		while (!knowIfCanpay) {
			yield return null;
		}
		if (canPay) {
			requestProductDatas ();
			while (!knowIfHasProducts) {
				yield return null;
			}
			// ready depends on the public products list, not on the SKUs just received. An empty
			// list leaves ready false.
			if(products.Count>0)
				ready = true;
			else
				ready = false;
		}else{
			ready=false;
		}
		yield return null;
	}
	public void init(){
		// To start working with this wrapper just call the init method with your public key from the Developer Console.
		string key 	= "YOUR_GOOGLE_PLAY_LICENSE_KEY"; // put your Google wallet public key here
		// the key is used to verify purchase signatures. You can find the key
		// in the Google Developer Console.
		 
		GoogleIAB.init( key );
	}
}
