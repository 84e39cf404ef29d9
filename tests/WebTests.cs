/*
 * Checks network-backed components against a local BackerService and a temp folder reached by a
 * file URI. Await marks when a coroutine has ended. StepUntil sleeps 1 ms per frame, for up to
 * 5000 frames, so real answers can arrive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WebTests : EngineTest
{
	bool finished;

	/// <summary>
	/// Yielding the inner Coroutine resumes only after it completes, so finished marks its end.
	/// </summary>
	IEnumerator Await (Coroutine c)
	{
		yield return c;
		finished = true;
	}

	[Theory]
	[InlineData ("new@backers.test", true, true, 1)]
	[InlineData ("full@backers.test", true, false, 2)]
	[InlineData ("fan@backers.test", true, false, 0)]
	[InlineData ("nobody@backers.test", false, false, 0)]
	public void LoginBackerChecksAndActivatesWithTheService (string mail, bool subscribed, bool loginIsOk, int activations)
	{
		// Any mail in the table counts as subscribed. A backer with 0 activations logs in and goes
		// to 1. One at 2 is refused and stays at 2. A non-backer is refused, and an unknown mail
		// reads as 0 activations.
		Dictionary<string, Backer> table = new Dictionary<string, Backer> {
			{ "new@backers.test", new Backer { isBacker = true } },
			{ "full@backers.test", new Backer { isBacker = true, activations = 2 } },
			{ "fan@backers.test", new Backer () }
		};
		using BackerService service = new BackerService (table);
		Program.Controller ();
		LoginBacker login = new GameObject ("login").AddComponent<LoginBacker> ();
		login.URL = service.url;
		InputField field = login.gameObject.AddComponent<InputField> ();
		field.text = mail;
		login.StartCoroutine (Await (login.TestUser (field, "FR")));
		StepUntil (() => finished, 5000, 1);
		Assert.Equal (subscribed, login.subscribed);
		Assert.Equal (loginIsOk, login.loginIsOk);
		Assert.Equal (activations, table.GetValueOrDefault (mail, new Backer ()).activations);
	}

	[Fact]
	public void LoginBackerAsksNothingForAnInvalidMail ()
	{
		LoginBacker login = new GameObject ("login").AddComponent<LoginBacker> ();
		InputField field = login.gameObject.AddComponent<InputField> ();
		field.text = "not a mail";
		// An invalid or empty mail returns no coroutine at all.
		Assert.Null (login.TestUser (field, "FR"));
		field.text = "";
		Assert.Null (login.TestUser (field, "FR"));
	}

	[Fact]
	public void CdnDownloadFetchesTheListedExtensionsAndGivesTheWeightedSpeed ()
	{
		Player.frameTime = 0.125f;
		string cdn = Directory.CreateTempSubdirectory ().FullName, dir = cdn + "/assetbundles/1.0/and/";
		Directory.CreateDirectory (dir);
		File.WriteAllBytes (dir + "a.bundle", new byte[1024]);
		File.WriteAllBytes (dir + "b.bundle", new byte[3072]);
		File.WriteAllBytes (dir + "c.txt", new byte[4096]);
		TestCDNDownload test = new GameObject ("cdn").AddComponent<TestCDNDownload> ();
		// Only .bundle files count, so c.txt is skipped and there are 2 files. After a.bundle, the
		// next one is b.bundle.
		test.ext = new [] { "bundle" };
		test.baseUrls = new [] { new Uri (cdn + "/").AbsoluteUri };
		test.assetBundleNames = new [] { "a.bundle", "c.txt", "b.bundle" };
		Player.Step ();
		Assert.Equal (new [] { "" }, Player.screen);
		Player.Click ("");
		Player.Step (2);
		Assert.StartsWith ("Files downloaded : 1/2\nb.bundle", Player.screen [0]);
		// The average speed is waited for rather than checked at a fixed frame.
		StepUntil (() => Player.screen.Contains ("Average Speed : 16 kb/s"));
	}
}
