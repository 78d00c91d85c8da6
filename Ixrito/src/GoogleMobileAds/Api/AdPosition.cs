namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Positions of the ad, you can use this as a screen location on the banner view.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Values follow the declared order, starting at 0 with Top.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
