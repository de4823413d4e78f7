#if !UNITY_EDITOR
#endif // !UNITY_EDITOR

namespace GoogleMobileAds.Api
{
    public enum AdPosition {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    }

    /// <summary>
    /// Enumerator used to indicate the type of a native ad.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native custom template ad
        /// https://developers.google.com/ad-manager/native/custom-template/
        /// </summary>
        CustomTemplate,
    }

    /// <summary>
    /// Enumerator used to indicate the gender of a user for ad targeting purposes.
    /// </summary>
    public enum Gender
    {
      /// <summary>
      /// Unknown Gender.
      /// </summary>
      Unknown,

      /// <summary>
      /// Male Gender.
      /// </summary>
      Male,

      /// <summary>
      /// Female Gender.
      /// </summary>
      Female,
    };
}
