namespace GoogleMobileAds.Api
{
    // Top-level gender categories for locating specific demographics within our inventory.
    public enum Gender
    {
        // Represents the default, unknown gender value.
        Unknown,

        // Represents the male gender value.
        Male,

        // Represents the female gender value.
        Female
    }
}
