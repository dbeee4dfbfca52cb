/*
 * Purchase outcomes; Failure is zero, so it is the default value.
 */
namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType
    {
        Failure = 0,
        Success,
        Cancelled,
        InvalidProduct
    }
}
