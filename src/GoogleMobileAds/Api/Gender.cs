/*
 * Declares gender constants Unknown, Male and Female with fixed integer values.
 */
namespace GoogleMobileAds.Api
{
    #region Gender

    /// <summary>
    /// Gender constants.
    /// </summary>
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }

    #endregion
}
