namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender of the user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Values are set explicitly, so they stay fixed if the order changes.
        /// </summary>
        Unknown = 0, // Gender is not specified.
        Male = 1, // Male gender.
        Female = 2 // Female gender.
    }
}
