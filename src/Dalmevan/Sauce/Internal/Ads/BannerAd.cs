/*
 * Base behaviour for a banner ad: subclasses supply Show, Hide and event wiring, then call the
 * protected callbacks, which forward to per-instance delegates and raise static showing/hiding
 * events shared by every banner. Destroy clears the instance delegates and announces hiding.
 */
using System;
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads
{
	public class BannerAd
	{
		private const string TAG = "BannerAd";

		public static event Action OnBannerShowing;

		public static event Action OnBannerHiding;

		/// <summary>
		/// Receives the loaded banner height once; OnAdLoadedCallback clears it afterwards, so
		/// later loads skip it unless reassigned.
		/// </summary>
		public Action<float> OnAdShown;

		public Action OnAdClicked;

		public Action OnAdFailed;

		protected string _adUnit;

		private string _mediation;

		protected bool _isShowing;

		public BannerAd(string mediation, string adUnit)
		{
			DalmevanLog.Log(TAG, "Creating banner for ad unit " + adUnit);
			_mediation = mediation;
			_adUnit = adUnit;
		}

		public virtual void Show()
		{
		}

		public virtual void Hide()
		{
		}

		/// <summary>
		/// Raises OnBannerHiding even if the banner was never shown.
		/// </summary>
		public virtual void Destroy()
		{
			_isShowing = false;
			DebugLog("Destroy");
			UnregisterEvents();
			if (BannerAd.OnBannerHiding != null)
			{
				BannerAd.OnBannerHiding();
			}
		}

		protected virtual void RegisterEvents()
		{
			DebugLog("RegisterEvents");
		}

		/// <summary>
		/// After this, the callbacks reach only the static events.
		/// </summary>
		protected virtual void UnregisterEvents()
		{
			DebugLog("UnregisterEvents");
			OnAdShown = null;
			OnAdClicked = null;
			OnAdFailed = null;
		}

		/// <summary>
		/// A failure also raises the static hiding event, so listeners treat a failed banner as
		/// hidden.
		/// </summary>
		protected void OnAdFailedCallback(string errorMsg)
		{
			DebugLog("OnAdFailedCallback, error: " + errorMsg);
			if (OnAdFailed != null)
			{
				OnAdFailed();
			}
			if (BannerAd.OnBannerHiding != null)
			{
				BannerAd.OnBannerHiding();
			}
		}

		protected void OnAdLoadedCallback(float height)
		{
			DebugLog("OnAdLoadedCallback, height: " + height);
			if (OnAdShown != null)
			{
				OnAdShown(height);
			}
			OnAdShown = null;
			if (BannerAd.OnBannerShowing != null)
			{
				BannerAd.OnBannerShowing();
			}
		}

		protected void OnAdClickedCallback()
		{
			DebugLog("OnAdClickedCallback");
			if (OnAdClicked != null)
			{
				OnAdClicked();
			}
		}

		private void DebugLog(string message)
		{
			DalmevanLog.Log(TAG, string.Format("BannerAd - Mediation: {0} - AdUnit: {1} - {2}", _mediation, _adUnit, message));
		}
	}
}
