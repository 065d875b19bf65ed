// Stand-in for the Google Mobile Ads plug-in (not the plug-in): there is no network, so no ad is
// fetched. A load with a unit id gives a placeholder ad that Show prints; a load with an empty unit
// id fails, and the banner's OnAdFailedToLoad is raised on a later frame, as a real load reports.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {

	public class AdRequest {
		public class Builder {
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Top }

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	/// <summary>What the banner and the interstitial share: the load, IsLoaded and Show.</summary>
	public class Annuncio {
		protected string unitId;
		protected bool caricato;

		protected Annuncio(string adUnitId) {
			unitId = adUnitId;
		}

		public void LoadAd(AdRequest request) {
			caricato = !string.IsNullOrEmpty(unitId);
			if (!caricato) {
				Motore.AlProssimoFrame(() => {
					Motore.Mostra("ad: " + GetType().Name + " failed to load");
					Fallito();
				});
			}
		}

		protected virtual void Fallito() { }

		public bool IsLoaded() => caricato;

		public void Destroy() => caricato = false;

		public void Show() {
			if (caricato) {
				Motore.Mostra("ad: " + GetType().Name + " " + unitId);
			}
		}
	}

	public class InterstitialAd : Annuncio {
		public InterstitialAd(string adUnitId) : base(adUnitId) { }
	}

	public class BannerView : Annuncio {
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize size, AdPosition position) : base(adUnitId) { }

		protected override void Fallito() => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no unit id" });
	}
}
