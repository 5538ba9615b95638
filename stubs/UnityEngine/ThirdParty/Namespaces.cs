// Stand-in namespaces for Unity Ads, Analytics and the Standard Assets image effects (only the using directives need them); no rendering, physics or sound.
namespace UnityEngine.Advertisements
{
    internal static class AdvertisementsPlaceholder
    {
    }
}

namespace UnityEngine.Analytics
{
    internal static class AnalyticsPlaceholder
    {
    }
}

namespace UnityStandardAssets.ImageEffects
{
    internal static class ImageEffectsPlaceholder
    {
    }
}
