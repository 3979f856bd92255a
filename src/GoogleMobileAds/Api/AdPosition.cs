namespace GoogleMobileAds.Api
{
    #region AdPosition

    /// <summary>
    /// Constants used to specify the position of AdView on screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Screen anchor for a banner; values are the plugin's and aren't consecutive.
        /// </summary>
        Top = 0,
        Bottom = 1,
        Bottom_Right = 5,
    };

    #endregion
}
