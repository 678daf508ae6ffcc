// Stand-ins for the ad and games services the scripts call: GoogleMobileAds (banner and
// interstitial ads), GooglePlayGames (activation and leaderboards) and Vungle (rewarded ads).
// No ad is fetched or shown and nobody signs in: each call prints what it was asked.
using System;

namespace GoogleMobileAds.Api {
	public enum AdPosition { Bottom }

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build () => new AdRequest ();
		}
	}

	public class BannerView {
		readonly string adUnitId;
		public BannerView (string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }
		public void LoadAd (AdRequest request) => UnityEngine.Host.Print ("banner loaded " + adUnitId);
	}

	public class InterstitialAd {
		bool loaded;
		public InterstitialAd (string adUnitId) { }
		public void LoadAd (AdRequest request) => loaded = true;
		public bool IsLoaded () => loaded;
		public void Show () => UnityEngine.Host.Print ("interstitial shown");
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static bool DebugLogEnabled { get; set; }
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform ();
		public static PlayGamesPlatform Activate () {
			UnityEngine.Host.Print ("games service activated");
			return Instance;
		}
		public void ShowLeaderboardUI (string leaderboardId) => UnityEngine.Host.Print ("ShowLeaderboardUI " + leaderboardId);
	}
}

public class AdFinishedEventArgs {
	public bool IsCompletedView { get; set; }
}

// Always has an ad: a handler added after init hears true at once, and an ad plays to its end.
public static class Vungle {
	static bool initialized;
	static Action<bool> playable;
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<bool> adPlayableEvent {
		add {
			playable += value;
			if (initialized) value (true);
		}
		remove { playable -= value; }
	}

	internal static void Reset () {
		initialized = false;
		playable = null;
		onAdStartedEvent = null;
		onAdFinishedEvent = null;
	}

	public static void init (string androidAppId, string iosAppId, string windowsAppId) => initialized = true;

	public static void playAd (bool incentivized, string user, int orientation) {
		UnityEngine.Host.Print ("rewarded ad played");
		onAdStartedEvent?.Invoke ();
		onAdFinishedEvent?.Invoke (new AdFinishedEventArgs { IsCompletedView = true });
	}
}
