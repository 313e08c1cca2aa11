/*
 * Holds the two gender strings; ModelConstants repeats the same values.
 */
namespace BranoTor.Constants
{
    public static class GenderConstants
    {
        public const string Male = "Male";

        public const string Female = "Female";
    }
}
