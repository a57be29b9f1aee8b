/*
 * Answers the Google Mobile Ads in-app purchase callbacks: a SKU is valid only on an exact,
 * case-sensitive match in validSkus, and a finished purchase is completed and reported through
 * GoogleMobileAdsDemoScript.OutputMessage.
 */
using GoogleMobileAds.Api;

public class GoogleMobileAdsDemoHandler : IInAppPurchaseHandler {
    private readonly string[] validSkus = new string[] {
        "android.test.purchased"
    };

    public void OnInAppPurchaseFinished(IInAppPurchaseResult result) {
        result.FinishPurchase();
        GoogleMobileAdsDemoScript.OutputMessage = "Purchase Succeeded! Credit user here.";
    }

    public bool IsValidPurchase(string sku) {
        foreach (string validSku in this.validSkus) {
            if (sku == validSku) {
                return true;
            }
        }
        return false;
    }

    public string AndroidPublicKey {
        get { return null; } // insert your public key here
    }
}
