/*
 * Checks that on the Linux player each SDK facade returns a fixed value: false, zero, an empty
 * string or null, except GetDebugMode, which returns true.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Off-device (a Linux player here) every SDK facade returns its own default.
/// </summary>
public class SdkFacadeTests : GameTest
{
    [Fact]
    public void FacadesReturnTheirOffDeviceDefaults()
    {
        // The platform is asserted first, because every expected value below holds only for this
        // player.
        Assert.Equal(RuntimePlatform.LinuxPlayer, Application.platform);

        var ads = new AdsManagerScript();
        Assert.False(ads.ShowAd(1));
        Assert.Equal(Vector2.zero, ads.GetBannerSize());

        Assert.True(new AnalyticsSDKScript().GetDebugMode());

        var services = new InternalSDKManagerScript();
        Assert.False(services.checkNetworkAvailable());
        Assert.False(services.isTablet());
        Assert.Equal(string.Empty, services.getSDCardPath());
        Assert.Equal(0, services.listAssetFiles("Home"));
        Assert.Equal(0f, services.densityScale());

        var moreGames = new MoreGameManagerScript();
        Assert.Null(moreGames.getIconsPath());
        Assert.Equal(string.Empty, moreGames.getButtonImagePath());
        Assert.Equal(string.Empty, moreGames.getSmallButtonImagePath());

        Assert.False(new RateToolScript().HasRated());
    }
}
