namespace GoogleMobileAds.Api
{
    // Represents the position on the screen that a BannerView is anchored to.
    public enum AdPosition
    {
        // The top area of the screen, horizontally centered.
        Top,

        // The bottom area of the screen, horizontally centered.
        Bottom,

        // The top-left area of the screen.
        TopLeft,

        // The top-right area of the screen.
        TopRight,

        // The bottom-left area of the screen.
        BottomLeft,

        // The bottom-right area of the screen.
        BottomRight,

        // The center of the screen, horizontally and vertically.
        Center
    }
}
