/*
 * Declares the callback delegate shapes and banner size options used between managed code and the
 * platform for banner views, interstitials and native ads. Each public callback has an internal
 * counterpart that also takes an int uniqueId, and the error variants add an error string.
 */
namespace AudienceNetwork {
  public delegate void FBAdViewBridgeCallback();
  internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
  public delegate void FBAdViewBridgeErrorCallback(string error);
  internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
  public delegate void FBInterstitialAdBridgeCallback();
  internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
  public delegate void FBInterstitialAdBridgeErrorCallback(string error);
  internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
  public delegate void FBNativeAdBridgeCallback();
  internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
  public delegate void FBNativeAdBridgeErrorCallback(string error);
  internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
  public delegate void FBNativeAdHandlerValidationCallback(bool success);
  public enum AdSize
  {
    BANNER_HEIGHT_50,
    BANNER_HEIGHT_90,
    RECTANGLE_HEIGHT_250,
  }
  /// <summary>
  /// This internal contract covers ad settings: registering a test device ID and setting a URL
  /// prefix.
  /// </summary>
  internal interface IAdSettingsBridge {
    void addTestDevice(string deviceID);
    void setUrlPrefix(string urlPrefix);
  }
}
