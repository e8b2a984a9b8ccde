/*
 * Holds the current user name in one static property shared across the whole process.
 */
namespace Models.Models
{
    public static class ApplicationData
    {
        public static string UserName { get; set; }
    }
}
