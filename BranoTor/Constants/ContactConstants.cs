/*
 * Returns fixed picker choices as a fresh array on every call, so one caller can change its array
 * without touching another's. Dr and Prof appear in both title lists.
 */
namespace BranoTor.Constants
{
    /// <summary>
    /// Choices offered on the client details page.
    /// </summary>
    public static class ContactConstants
    {
        public static string[] GetMaleTitles()
        {
            return new[] { "Mr", "Dr", "Prof" };
        }

        public static string[] GetFemaleTitles()
        {
            return new[] { "Mrs", "Ms", "Miss", "Dr", "Prof" };
        }

        public static string[] GetCountries()
        {
            return new[] { "South Africa", "Botswana", "Namibia", "Zimbabwe", "Mozambique", "Lesotho", "Eswatini" };
        }

        public static string[] GetJobTitles()
        {
            return new[] { "MANAGER", "DIRECTOR", "OWNER", "EMPLOYEE" };
        }
    }
}
