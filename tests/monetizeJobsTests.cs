// Monetizing jobs: interstitials after a restart or a revive, banners, the rewarded video ("Earn"), purchases.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class monetizeJobsTests : IDisposable{

	List<string> lines=new List<string>();
	string folder;

	public void Dispose(){
		// The log handler is static, so it is cleared here or later tests would keep writing into
		// this instance's list.
		Debug.logHandler=null;
		// folder stays null when start() never ran, and there is nothing to delete then.
		if(folder!=null){Directory.Delete(folder,true);}
	}

	// the player on tile 0 after the tutorial; the log is kept in lines
	void start(){
		folder=game.startAfterTutorial();
		// The handler is set only after the start, so the log holds nothing from loading and every
		// shown ad comes from the test's own steps.
		Debug.logHandler=lines.Add;
	}

	bool interstitialShown(){
		// Either wording counts as a shown interstitial.
		return lines.Exists(l=>l.Contains("interstitial shown") || l.Contains("shown: defaultVideoAndPictureZone"));
	}

	static int coins(){
		return saveData.data.playerMoney.getVal();
	}

	// Job: die, tap Restart!: an interstitial when one is ready and remoteUpdate allows it; banners after the first death.
	[Theory]
	[InlineData(false,true,45,true)]	// past timeBetweenInterstitials (half of it counts as passed at the start)
	[InlineData(true,true,45,false)]	// no_ads owned
	[InlineData(false,false,45,false)]	// remoteUpdate.enableInterstitials off
	[InlineData(false,true,5,false)]	// too soon after the start
	public void restartShowsAnInterstitialWhenReadyAndAllowed(bool noAds,bool enabled,int wait,bool shown){
		start();
		remoteUpdate.enableInterstitials=enabled;
		if(noAds){saveData.data.doDisableAds();}
		game.play("wait "+wait);
		player.touchSomethingBad(player.controller.trans.position,obstacle.spike);
		Assert.Contains("Restart!",game.play("wait 2"));
		game.play("tap _GUI_items_button1","wait 2");
		Assert.Equal(shown,interstitialShown());
		// After the interstitial the game is back in play, not left on the death screen.
		Assert.Equal(gameState.play,_setup.state);
		game.play("wait 8");
		Assert.Equal(noAds?adCompany.none:adCompany.admob,ads.bannerVisible);
		Assert.Empty(Engine.errors);
	}

	// With no connection when the banner's check runs, the banner loads at a later check once it is back.
	[Fact]
	public void aBannerLoadsOnceTheConnectionComesBack(){
		start();
		// Pointing WWW at the save folder stands for the lost connection when the banner checks.
		WWW.root=folder;
		player.touchSomethingBad(player.controller.trans.position,obstacle.spike);
		game.play("wait 2","tap _GUI_items_button1","wait 8");
		Assert.Equal(adCompany.none,ads.bannerVisible);
		WWW.root=scene.defaultWww();
		// 15 s is long enough for at least one more banner check with the connection back.
		game.play("wait 15");
		Assert.Equal(adCompany.admob,ads.bannerVisible);
		Assert.Empty(Engine.errors);
	}

	// The revive branch: paying for a revive shows an interstitial, then the player is back at the revive block.
	[Fact]
	public void paidReviveShowsAnInterstitialThenRevives(){
		start();
		game.play("wait 45");
		tile t=tiles.tileList.Find(x=>x.groundInx==-2);
		animatedObstacle block=t.animatedObstacles.Find(a=>a.type==animatedObstacleType.revive);
		player.controller.trans.position=t.getTilePos(block.i,block.j);
		// The revive is armed on this block before the death, which is what makes the death screen
		// offer "Revive!".
		player.triggerRevive(block);
		player.touchSomethingBad(player.controller.trans.position,obstacle.spike);
		Assert.Contains("Revive!",game.play("wait 2"));
		int before=coins();
		// The cost is read before the tap, so the coin check uses the price that was charged.
		int cost=player.getReviveCost();
		game.play("tap _GUI_death_button","wait 2");
		Assert.True(interstitialShown());
		Assert.Equal(before-cost,coins());
		Assert.Equal(messageType.revive,wizardMessages.currentMessage.currentType);
		Assert.False(player.dead);
		Assert.Equal(t.getTilePos(block.i,block.j),player.controller.trans.position);
		Assert.Empty(Engine.errors);
	}

	// Job: in the wand chest the cane is too dear; Earn plays a rewarded video, from either network, and pays for it.
	[Theory]
	[InlineData(0)]		// Unity Ads
	[InlineData(100)]	// Chartboost
	public void earnPaysTheIncentivizedAdValue(int chartboostShare){
		start();
		// A share of 0 or 100 makes the network pick certain, so each row covers exactly one
		// network.
		remoteUpdate.mediation_chartboost_reward_prob=chartboostShare;
		Assert.Contains("Earn  ±20!",game.play("swipe left","wait 3","swipe left","wait 3"));
		int before=coins();
		game.play("tap _GUI_items_button1","wait 2");
		Assert.Equal(before+remoteUpdate.incentivizedAdValue.getVal(),coins());
		Assert.Empty(Engine.errors);
	}

	// the walks to each product's buy button: coins_500 under the cane in the wand chest, no_ads in the settings
	static readonly Dictionary<string,string[]> toBuy=new Dictionary<string,string[]>{
		{"coins_500",new string[]{"swipe left","wait 3","swipe left","wait 3","tap _GUI_items_button2"}},
		{"no_ads",new string[]{"swipe down","wait 1","tap _GUI_items_X","wait 1","swipe right","wait 2","tap _GUI_items_desc"}},
	};

	// Job: buying ends unpaid (billing answers unpaid here): the failure message, nothing granted; Ok lets the player go.
	[Theory]
	[InlineData("coins_500")]
	[InlineData("no_ads")]
	public void purchaseEndsUnpaidWithTheFailureMessage(string sku){
		start();
		int before=coins();
		game.play(toBuy[sku]);
		Assert.Contains("Purchase failed.",game.play("wait 3"));
		Assert.Equal(before,coins());
		Assert.False(saveData.adsAreDisabled());
		// The 12 s let the failure run out before Ok is tapped, and the coins are checked again
		// after it.
		game.play("wait 12","tap _GUI_items_button3","wait 1");
		Assert.Equal(before,coins());
		Assert.False(player.purchaseLock);
		Assert.False(iaps.purchaseInProgress);
		Assert.Empty(Engine.errors);
	}

	// With the test switch the store completes the purchase; the receipt server is not here, so iaps grants it on
	// the failed post, once (its 10 s fallback must not pay again).
	[Theory]
	[InlineData("coins_500")]
	[InlineData("no_ads")]
	public void paidPurchaseIsGrantedOnceThroughIaps(string sku){
		start();
		int before=coins();
		// The switch is static, so the finally puts it back and other tests still get unpaid
		// answers.
		GoogleIAB.testPurchasesSucceed=true;
		try{
			game.play(toBuy[sku]);
			// 15 s is past the 10 s fallback, so a second grant would show in the coin count.
			game.play("wait 15");
		}finally{
			GoogleIAB.testPurchasesSucceed=false;
		}
		Assert.Equal(messageType.purchase_complete,wizardMessages.currentMessage.currentType);
		game.play("tap _GUI_items_button3","wait 1");
		// no_ads adds no coins, only the ads flag.
		Assert.Equal(before+(sku=="coins_500"?remoteUpdate.purchaseCoinsAmount.getVal():0),coins());
		Assert.Equal(sku=="no_ads",saveData.adsAreDisabled());
		Assert.False(player.purchaseLock);
		Assert.Empty(Engine.errors);
	}
}
