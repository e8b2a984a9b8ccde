/*
 * Drops the last seven characters of a date string and turns every dash into a slash; input
 * shorter than seven characters makes Substring throw.
 */
namespace Models.Helpers
{
    public class DateHelper
    {
        public static string CutDate(string originalDate)
        {
            return originalDate.Substring(0, originalDate.Length - 7).Replace("-", "/");
        }
    }
}
