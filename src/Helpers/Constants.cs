/*
 * Hex strings and color names for paging buttons; the selected background equals
 * CustomAppearance's selection color.
 */
namespace DrasaVel.Helpers
{
    public static class Constants
    {
        public static string PaginationUnselectedButtonBgColor = "#FFCCCC";
        public static string PaginationSelectedButtonBgColor = "#533745";
        public static string PaginationUnSelectedButtonTextColor = "Black";
        public static string PaginationSelectedButtonTextColor = "White";
    }
}
