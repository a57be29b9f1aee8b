// Stand-in for the Google Mobile Ads SDK: a plain ad service with no network. A load gives a blank placeholder ad
// at once, Show opens and closes it. Its purchase side never grants anything: no purchase flow is run here.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }
    public enum Gender { Unknown, Male, Female }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public interface IInAppPurchaseResult
    {
        void FinishPurchase();
    }

    public interface IInAppPurchaseHandler
    {
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);
        string AndroidPublicKey { get; }
    }

    public class AdRequest
    {
        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            /// <summary>
            /// The keyword, gender and child-directed settings are dropped here, whereas the real
            /// builder records them in the request it builds.
            /// </summary>
            public Builder AddKeyword(string keyword) => this;
            public Builder SetGender(Gender gender) => this;
            public Builder TagForChildDirectedTreatment(bool tag) => this;
            public AdRequest Build() => request;
        }
    }

    public abstract class AdBase
    {
#pragma warning disable CS0067 // nothing here ever leaves the application
        public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
#pragma warning restore CS0067
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        protected bool loaded, destroyed;

        public void LoadAd(AdRequest request)
        {
            if (destroyed) { AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Ad was destroyed" }); return; }
            loaded = true;
            AdLoaded?.Invoke(this, EventArgs.Empty);
        }

        protected void Present()
        {
            AdOpened?.Invoke(this, EventArgs.Empty);
            AdClosing?.Invoke(this, EventArgs.Empty);
            AdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class BannerView : AdBase
    {
        /// <summary>
        /// The ad unit id, size and position are ignored here and no banner is drawn, whereas the
        /// real SDK places the banner on screen.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
    }

    public class InterstitialAd : AdBase
    {
        IInAppPurchaseHandler purchaseHandler;
        public InterstitialAd(string adUnitId) { }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Present();
        }
        public void SetInAppPurchaseHandler(IInAppPurchaseHandler handler) => purchaseHandler = handler;
    }
}
