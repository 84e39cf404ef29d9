/*
 * Tests the in-app purchase menu, the product listener and the notification button. GoogleIAB.paid
 * decides whether a purchase succeeds, and EtceteraAndroid.scheduled records the notifications.
 * Menu results are read from counts of "plays" log lines, so the sound names given in Menu must
 * match what the menu plays.
 */
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;

public class PurchaseTests : EngineTest
{
	bool exited;

	/// <summary>
	/// Puts the game in Menu state, gives the menu its named sounds, and steps 3 frames so the
	/// first pack gets announced. onExit sets exited.
	/// </summary>
	InAppMenu Menu ()
	{
		GameController game = Program.Controller ();
		game.state = GameStates.Menu;
		InAppMenu menu = new GameObject ("inapp").AddComponent<InAppMenu> ();
		menu.menuSounds = new List<Sound> ();
		foreach (string name in new [] { "selection", "inapp2", "inapp5", "inapp10", "inapp20", "gauche-droite", "droite-gauche", "retour", "achatindisponible" })
			menu.menuSounds.Add (Program.NamedSound (name, 0.5f));
		menu.Init ();
		menu.onExit = () => exited = true;
		Player.Step (3);
		return menu;
	}

	[Fact]
	public void UnpaidPurchaseSaysItIsUnavailable ()
	{
		Menu ();
		// Right and Left move between packs, each announced by its own sound. Return on the first
		// pack without payment plays the unavailable sound and adds no lives.
		Assert.Equal (1, Count ("plays inapp2"));
		Tap (KeyCode.RightArrow);
		Player.Step (20);
		Assert.Equal (1, Count ("plays inapp5"));
		Tap (KeyCode.LeftArrow);
		Player.Step (20);
		Assert.Equal (2, Count ("plays inapp2"));
		Tap (KeyCode.Return);
		StepUntil (() => exited);
		Assert.Equal (1, Count ("plays achatindisponible"));
		Assert.Equal (0, GameController.current.gameData.stats.boughtLives);
	}

	[Fact]
	public void PaidPurchaseAddsThePackAndSavesIt ()
	{
		GoogleIAB.paid = true;
		Menu ();
		// With payment on, Right selects the 5-life pack. Return adds it, saves it and logs one
		// transaction to each analytics log.
		Tap (KeyCode.RightArrow);
		Tap (KeyCode.Return);
		StepUntil (() => exited);
		Assert.Equal (5, GameController.current.gameData.stats.boughtLives);
		Assert.Equal (5, PlayerPrefs.GetInt ("boughtLives"));
		Assert.Equal (1, Count ("[Analytics] transaction com.velrania.ablindlegend.vies1"));
		Assert.Equal (1, Count ("[GAnalytics] inapp buy com.velrania.ablindlegend.vies1"));
	}

	[Fact]
	public void AttackFrontLeavesTheMenu ()
	{
		Menu ();
		Tap (KeyCode.UpArrow);
		Assert.True (exited);
		Assert.Equal (1, Count ("plays retour"));
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void ListenerIsReadyOnlyWithProducts (bool withProducts)
	{
		InAppPurchaseListener listener = new GameObject ("listener").AddComponent<InAppPurchaseListener> ();
		if (withProducts)
			listener.products.Add ("com.velrania.ablindlegend.vies0");
		bool? received = null;
		listener.onProductsReceived = ok => received = ok;
		IEnumerator init = listener.Init ();
		listener.StartCoroutine (init);
		Player.Step (4);
		// This enumerator is the one that was started, so MoveNext returning false shows Init had
		// already finished. received is true either way, but ready needs a product.
		Assert.False (init.MoveNext ());
		Assert.True (received);
		Assert.Equal (withProducts, listener.ready);
	}

	[Fact]
	public void NotificationButtonSchedulesOneInTheGameLanguage ()
	{
		Program.Controller ().lang = Lang.FR;
		new GameObject ("notifications").AddComponent<LocalNotificationsTest> ();
		Player.Step ();
		Assert.Contains ("Notification in 7s", Player.screen);
		Player.Click ("Notification in 7s");
		Player.Step (2);
		AndroidNotificationConfiguration n = Assert.Single (EtceteraAndroid.scheduled);
		// With lang set to FR the subtitle is French, and the delay is 7 seconds.
		Assert.Equal ("Vous avez fait le plein de vies !", n.subtitle);
		Assert.Equal (7, n.secondsFromNow);
	}
}
