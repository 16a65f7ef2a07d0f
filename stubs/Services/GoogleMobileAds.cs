// Stand-in for the mobile ads plug-in (not the ad service): the types that src/GoogleMobileAds
// names. None of their members is called.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A custom native ad, named by CustomNativeEventArgs.
    /// </summary>
    public class CustomNativeTemplateAd
    {
    }
}

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Holds the namespace that MediationExtras imports; nothing in it is used.
    /// </summary>
    internal static class Utils
    {
    }
}
