/*
 * Names three menu choices with fixed numbers three to five.
 */
namespace Models.Enums
{
    public enum MainpageMenuItem
    {
        Community = 3,
        AppInfo = 4,
        LogOut = 5
    }
}
