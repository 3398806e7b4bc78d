/*
 * Drives the store through taps on the shown controls to check coin packs, paid and declined
 * purchases, and the billing state kept in PlayerPrefs. FakeStore.Pays decides whether a purchase
 * goes through; while it is unset, every purchase ends in the declined dialog. The saved keys
 * lastUpdateDate and purchasedProducts are read and rewritten to check that billing status is
 * refreshed only when the stored day differs. Each test ends by asserting that Engine.Errors
 * stayed empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class BillingTests : GameTest
{
	/// <summary>
	/// The dialog text shown whenever FakeStore does not pay.
	/// </summary>
	const string Declined = "Sorry, Purchase Failed : Payment declined.";

	static void OpenCoins ()
	{
		OpenMenu ();
		Tap ("Store");
		Tap ("Get Coins");
	}

	[Fact]
	public void CoinPacksShowAndAnUnpaidPurchaseIsDeclined ()
	{
		Coins = 100;
		OpenMenu ();
		Tap ("Store");
		Tap ("[store-banner]");
		Tap ("Get Coins");
		Assert.True (Shows (Declined));
		Tap ("OK");
		string[] packs = { "7500", "45000", "180000", "500000", "1200000" };
		string[] coins = { "7,500", "45,000", "180,000", "500,000", "1,200,000" };
		string[] prices = { "$0.99", "$4.99", "$19.99", "$49.99", "$99.99" };
		for (int i = 0; i < 5; i++) {
			Assert.True (Shows ("Get " + packs [i] + " coins"));
			Assert.True (Shows (coins [i]));
			Assert.True (Shows (prices [i]));
		}
		Tap ("[coins-row]");
		Assert.True (Shows (Declined));
		Assert.Equal (100, Coins);
		Tap ("OK");
		Tap ("Back");
		Assert.True (Shows ("Get Coins"));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void APaidPurchaseAddsThePacksCoins ()
	{
		Coins = 100;
		FakeStore.Pays = true;
		OpenCoins ();
		Tap ("[coins-row]");
		Assert.True (Shows ("Purchase successful"));
		// 7600 is the starting 100 plus 7500 from the first pack, the one the coins row buys
		// (upgrade1, as the last test shows).
		Assert.Equal (7600, Coins);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void AfterARunBuyRowAndBannerEachStartAPurchaseAndAPaidPackAddsItsCoins ()
	{
		Coins = 100;
		OpenMenu ();
		Tap ("Play");
		Tap ("[pause-button]");
		Tap ("Main Menu");
		Tap ("Yes");
		Tap ("Store");
		Tap ("Get Coins");
		foreach (string way in new[] { "Buy", "[coins-row]", "[coins-banner]" }) {
			Tap (way);
			Assert.True (Shows (Declined), way);
			Tap ("OK");
			Assert.False (Shows (Declined));
		}
		Assert.Equal (100, Coins);
		FakeStore.Pays = true;
		// Clicks the last Buy control; the expected 1200100 is 100 plus 1,200,000, so that control
		// buys the largest pack.
		Engine.Click (Engine.Controls.ToList ().FindLastIndex (c => c.Text == "Buy"));
		Engine.RunFrames (2);
		Assert.True (Shows ("Purchase successful"));
		Assert.Equal (1200100, Coins);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void BillingStatusIsSavedOnceADay ()
	{
		OpenMenu ();
		string day = PlayerPrefs.GetString ("lastUpdateDate");
		Assert.NotEqual ("", day);
		Assert.Contains ("com.ixvonex.upgrade5", PlayerPrefs.GetString ("purchasedProducts"));
		// Run once with today's stored day, which must leave purchasedProducts unwritten, and once
		// with an old day, which must write it again.
		foreach (string last in new[] { day, "1/1/2000" }) {
			// Destroying the status object and running a frame lets the next OpenMenu repeat the
			// daily check.
			Object.Destroy (GetBillingStatus.GetInstance ().gameObject);
			Engine.RunFrame ();
			PlayerPrefs.DeleteKey ("purchasedProducts");
			PlayerPrefs.SetString ("lastUpdateDate", last);
			OpenMenu ();
			Assert.Equal (last != day, PlayerPrefs.HasKey ("purchasedProducts"));
			// In both passes the stored day ends as today's.
			Assert.Equal (day, PlayerPrefs.GetString ("lastUpdateDate"));
		}
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void PurchasedProductsAreReadFromTheControllerElseFromTheSavedJson ()
	{
		OpenCoins ();
		Assert.Equal (0, PurchaseManager.getCountPurchasedProducts ());
		FakeStore.Pays = true;
		Tap ("[coins-row]");
		// The first pass reads purchases through the store controller; setting m_Controller to
		// null makes the second pass read the saved JSON instead.
		for (int fromJson = 0; fromJson < 2; fromJson++) {
			Dictionary<string, KProduct> bought = PurchaseManager.getPurchasedProducts ();
			Assert.Equal (new[] { "com.ixvonex.upgrade1" }, bought.Keys);
			Assert.True (PurchaseManager.isPurchasedProd ("com.ixvonex.upgrade1"));
			Assert.False (PurchaseManager.isPurchasedProd ("com.ixvonex.upgrade2"));
			Assert.Equal (1, PurchaseManager.getCountPurchasedProducts ());
			PurchaseManager.m_Controller = null;
		}
		// With the controller gone and the saved key deleted, no purchases remain to count.
		PlayerPrefs.DeleteKey ("purchasedProducts");
		Assert.Equal (0, PurchaseManager.getCountPurchasedProducts ());
		Assert.Empty (Engine.Errors);
	}
}
