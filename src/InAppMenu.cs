/*
 * Runs an audio-only purchase menu over the billing plugin. Init subscribes to the static billing
 * events and starts the plugin. A supported-billing event queries the four product ids, and a
 * successful query builds the menu tree in StartMenu. Validating a node buys its product id. A
 * successful purchase is consumed, the consume result is logged as an analytics transaction, and
 * HandlePurchase credits lives and calls onExit. Every failure path plays an unavailable sound
 * through CantBuy before onExit. Because the events are static, OnDestroy must remove the
 * handlers.
 */
using UnityEngine;
using datastructure;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using MiniJSON;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class InAppMenu : MonoBehaviour
{

	public delegate void OnProductsReceived(bool success);
	public delegate void OnPurchase(string statut, string id);
	/// <summary>
	/// Holds the menu items, one child of root per product; only StartMenu fills it and Update
	/// navigates it.
	/// </summary>
	protected TreeStructure menuTree;
	public List<Sound> menuSounds;
	/// <summary>
	/// Created in StartMenu, so it is null until the product query succeeds; the select and
	/// validate lambdas read it when they fire.
	/// </summary>
	protected CoroutineSequencer seq;
	protected AudioSource source;
	protected GameController game;
	protected InputController input;
	/// <summary>
	/// Gates Update: it is true only from StartMenu until a validation or exit.
	/// </summary>
	private bool started = false;
	public OnProductsReceived onProductsReceived;
	public OnPurchase onPurchase;
	
	string _productPurchaseID;
	List<GoogleSkuInfo> _skus;

	public Action onExit;

	private static Dictionary<string, int> et;

	public InAppMenu(){
	}
	
	public void Init(){
		game = GameController.current;
		input = game.input;
		source = game.audioSFX;
		menuTree = new TreeStructure();

		// Plays the selection cue whenever any node is validated; seq is read when the callback
		// fires, after StartMenu has created it.
		menuTree.onAnyValidate = delegate(TreeNode node) {
			seq.AddPlay(PlaySoundCoroutine("selection",false,-0.3f));
		};
		// Listen for all the billing events that you're interested in.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent ;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent ;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent ;
		GoogleIABManager.queryInventoryFailedEvent += productListRequestFailedEvent ;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent ;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent ;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent ;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent ;

		string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY"; // put your Google wallet public key here
		// the key is used to verify purchase signatures. You can find the key
		// in the Google Developer Console.

		GoogleIAB.init( key );
		// The query and purchase handlers call these delegates directly, so both are wired here
		// during Init.
		onProductsReceived += HandleProductReceived;
		onPurchase += HandlePurchase;
	}

	void HandlePurchase (string status, string id)
	{
		Debug.Log ("[InAppMenu] purchase... "+status);
		// Only the status "success" credits lives, and any other status goes to CantBuy. Each id
		// adds a fixed count, 2, 5, 10 or 20 for the first to fourth id, then writes stats and
		// reports to both analytics services. An unmatched id credits nothing but still exits.
		if (status == "success") {
			switch(id){
			case "com.velrania.ablindlegend.vies0":
				game.gameData.stats.boughtLives+=2;
				game.gameData.WriteFULLStats();
				game.analytics.SendEvent("inapp","buy","com.velrania.ablindlegend.vies0");
				GAnalytics.gua.sendEventHit("inapp", "buy","com.velrania.ablindlegend.vies0",-1);
				break;
			case "com.velrania.ablindlegend.vies1":
				game.gameData.stats.boughtLives+=5;
				game.gameData.WriteFULLStats();
				game.analytics.SendEvent("inapp","buy","com.velrania.ablindlegend.vies1");
				GAnalytics.gua.sendEventHit("inapp", "buy","com.velrania.ablindlegend.vies1",-1);
				break;
			case "com.velrania.ablindlegend.vies2":
				game.gameData.stats.boughtLives+=10;
				game.gameData.WriteFULLStats();
				game.analytics.SendEvent("inapp","buy","com.velrania.ablindlegend.vies2");
				GAnalytics.gua.sendEventHit("inapp", "buy","com.velrania.ablindlegend.vies2",-1);
				break;
			case "com.velrania.ablindlegend.vies3":
				game.gameData.stats.boughtLives+=20;
				game.gameData.WriteFULLStats();
				game.analytics.SendEvent("inapp","buy","com.velrania.ablindlegend.vies3");
				GAnalytics.gua.sendEventHit("inapp", "buy","com.velrania.ablindlegend.vies3",-1);
				break;
			}
			if(onExit!=null)
				onExit();
		} else {
			StartCoroutine(CantBuy());
		}
	}

	void HandleProductReceived (bool success)
	{
		// Called by the query handlers: true builds the menu, while false plays the unavailable
		// sound and exits.
		if (success) {
			StartMenu();
		} else {
			StartCoroutine(CantBuy());
		}
	}
	/// <summary>
	/// Waits for the unavailable clip, its length minus 0.3 s, before calling onExit.
	/// </summary>
	IEnumerator CantBuy(){
		yield return StartCoroutine(PlaySoundCoroutine("achatindisponible",false,-0.3f));
		if(onExit!=null)
			onExit();
	}

	/// <summary>
	/// Nodes are added in the order 2, 5, 10 and 20 lives. Each stores its product id in data[0],
	/// which OnMenuElementValidate reads, and plays its own name as its select sound.
	/// </summary>
	void StartMenu(){
		TreeNode t = null;


		t = new TreeNode ();
		t.name 		= "inapp2";
		t.data 		= new object[]{"com.velrania.ablindlegend.vies0"};
		t.onSelect 	= (node) => {
			seq.AddPlay(PlaySoundCoroutine("inapp2",false,-0.3f));
		};
		t.onValidate = OnMenuElementValidate;
		menuTree.root.AddChild(t);

		t = new TreeNode ();
		t.name 		= "inapp5";
		t.data 		= new object[]{"com.velrania.ablindlegend.vies1"};
		t.onSelect 	= (node) => {
			seq.AddPlay(PlaySoundCoroutine("inapp5",false,-0.3f));
		};
		t.onValidate = OnMenuElementValidate;
		menuTree.root.AddChild(t);

		t = new TreeNode ();
		t.name 		= "inapp10";
		t.data 		= new object[]{"com.velrania.ablindlegend.vies2"};
		t.onSelect 	= (node) => {
			seq.AddPlay(PlaySoundCoroutine("inapp10",false,-0.3f));
		};
		t.onValidate = OnMenuElementValidate;
		menuTree.root.AddChild(t);



		t = new TreeNode ();
		t.name 		= "inapp20";
		t.data 		= new object[]{"com.velrania.ablindlegend.vies3"};
		t.onSelect 	= (node) => {
			seq.AddPlay(PlaySoundCoroutine("inapp20",false,-0.3f));
		};
		t.onValidate = OnMenuElementValidate;
		menuTree.root.AddChild(t);
	

		// The sequencer is created before the tree is initialised and moved down, because the node
		// callbacks queue sounds on seq.
		seq = CoroutineSequencer.CreateSequencer(
			gameObject, false);
		menuTree.init();
		menuTree.Down(false);
		started = true;
	}
	

	private void OnMenuElementValidate(TreeNode node)
	{
		// Stops input while the purchase is pending. Only StartMenu sets started back to true, so
		// the menu stays idle until the result reaches onExit or CantBuy.
		started = false;
		purchaseProduct (node.data[0].ToString());




	}
	
	#region GoogleIAB event listeners
	
	
	
	// helper method to tap into billing available
	void billingSupportedEvent()
	{
		Debug.Log("billingSupportedEvent");
		// Billing support is the trigger for the product query; StartMenu follows only if that
		// query succeeds.
		requestProductDatas();
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
		StartCoroutine(CantBuy());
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
		// These are the same four ids that StartMenu stores in node data and HandlePurchase
		// matches.
		GoogleIAB.queryInventory( productIdentifiers );
	}
	
	
	// call when you are ready to purchase an item.
	// call requestItemDatas first so the plugin knows about the ids you want to request.
	public void purchaseProduct( string id = "com.velrania.ablindlegend.vies1")
	{

		// Kept so purchaseFailedEvent can retry the same id.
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
		onProductsReceived(true);
	}
	
	
	// something happened. nothing was available to buy.
	private void productListRequestFailedEvent( string error )
	{
		Debug.Log( "productListRequestFailedEvent: " + error );
		onProductsReceived(false);
	}
	
	
	// something has gone wrong. Find out about it in the logs.
	private void purchaseFailedEvent( string error, int response = 0 )
	{
		Debug.Log( "purchaseFailedEvent: " + error + ", response: " + response );
		// A response of 7 is logged as an already-owned item, and the same id is bought again. Any
		// other failure reports "failed" with an empty id, which HandlePurchase sends to CantBuy.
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
		// Lives are credited only after the consume succeeds, in consumePurchaseSucceededEvent.
		GoogleIAB.consumeProduct( purchase.productId );
		
	}
	
	
	private void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
		
		// Takes the price from the SKUs saved by the inventory query. Micros are divided by
		// 1,000,000, so 990000 gives 0.99. If no SKU matches, no transaction is sent, but the
		// purchase still reports success.
		foreach(GoogleSkuInfo skuInfo in _skus) {
			if(skuInfo.productId==purchase.productId){
				Analytics.Transaction(purchase.productId,Convert.ToDecimal(skuInfo.priceAmountMicros)/1000000, skuInfo.priceCurrencyCode,purchase.originalJson,purchase.signature);
				break;
			}
		}

		onPurchase("success",purchase.productId);
	}
	
	
	private void consumePurchaseFailedEvent( string error )
	{
		// A failed consume only logs. onPurchase is not called, so no lives are credited and
		// onExit does not run from here.
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}
	#endregion
	
	
	
	void Update ()
	{
		if (!started)
						return;
		// Right, left, front and DRAW are checked in that priority, with at most one handled per
		// frame. Each stops the playing sound and the queued sequence before queuing its own cue.
		if(input.justDid(InputActionName.ATTACK_RIGHT)!=null && menuTree.HasRight()){
			source.Stop();
			seq.StopSequence();
			seq.AddPlay(PlaySoundCoroutine("gauche-droite",false,-0.3f));
			menuTree.Right(false);
		}
		else if(input.justDid(InputActionName.ATTACK_LEFT)!=null && menuTree.HasLeft()){
			source.Stop ();
			seq.StopSequence ();
			seq.AddPlay(PlaySoundCoroutine("droite-gauche",false,-0.3f));
			menuTree.Left(false);
		}
		else if(input.justDid(InputActionName.ATTACK_FRONT)!=null){

			source.Stop ();
			seq.StopSequence ();
			seq.AddPlay(PlaySoundCoroutine("retour",false,-0.3f));
			// Front leaves the menu: input stops and onExit runs right after the back cue is
			// queued.
			started = false;
			if(onExit!=null)
				onExit();
		}
		else if(input.justDid(InputActionName.DRAW)!=null){
			source.Stop ();
			seq.StopSequence();
				seq.AddPlay(PlaySoundCoroutine("selection",false,-0.3f));
				// DRAW moves down the tree and returns, so a TAP in the same frame is ignored.
				menuTree.Down(false);
			return;
		}
		
		// TAP replays the current node's select sound, but only while the sequencer is idle, so
		// cues do not stack.
		if(input.justDid(InputActionName.TAP)!=null && !seq.isPlaying)
		{
			menuTree.currentNode.onSelect(menuTree.currentNode);
		}
	}
	
	void OnDestroy()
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
		// Also destroys the sequencer created in StartMenu.
		Destroy(seq);
	}
		
	
	public Coroutine PlaySound(String soundName, Action onComplete = null, float v= 1)
	{
		Sound s = getSoundByName(soundName);
		if(s!=null)
		{
			s.playOneShot(source,-1);
			// Waits for the clip length, or 1 s when the clip is shorter than 0.1 s, then calls
			// onComplete. The coroutine runs on the GameController, so it does not depend on this
			// component staying enabled.
			return game.StartCoroutine(WaitForSoundEnd(s.audioClip.length<0.1f?1f:s.audioClip.length,onComplete));

		}
		Debug.Log ("Sound "+soundName+" not found");
		return null;
	}
	
	/**
	 * Permet d'appeler une fonction après le temps donné en paramettre
	 */
	protected IEnumerator DelayCallCoroutine(Action call, float duration=0)
	{
		float startTime = Time.realtimeSinceStartup;
		// Counts real time, so Time.timeScale does not change the wait.
		while(Time.realtimeSinceStartup-startTime<duration)
			yield return null;
		
		if(call!=null)
			call();
	}
	
	protected IEnumerator PlaySoundCoroutine(String soundName, bool stop = false, float delay = -0.3f)
	{
		Sound s = getSoundByName(soundName);
		if(s!=null)
		{
			if(stop)
				source.Stop();
			s.playOneShot(source,-1);
			float startTime = Time.realtimeSinceStartup;
			// Waits the clip length plus delay in real time. With the default of -0.3, a 2.0 s
			// clip releases after 1.7 s, so a sequence moves on before the clip ends.
			while(Time.realtimeSinceStartup-startTime<s.audioClip.length+delay)
			{
				yield return null;
			}
		}
		else
			Debug.LogError("Couldn't find sound named : "+soundName);
	}
	
	protected IEnumerator WaitForSoundEnd(float duration, Action onComplete)
	{
		// This waits in scaled time, unlike the real-time waits above.
		yield return new WaitForSeconds(duration);
		if(onComplete!=null)
			onComplete();
	}
	
	protected Sound getSoundByName(string name)
	{
		// Linear search by description name: the first match wins, and null is returned when
		// nothing matches.
		foreach (Sound s in menuSounds){
			if(s.description.name == name)
				return s;
		}
		return null;
	}
}
