/*
 * Checks and decodes 13-digit ID numbers: the first six digits are a yyMMdd birth date, digits
 * seven to ten encode gender, and the whole number must pass a Luhn checksum. The decoding methods
 * assume a number that IsValidIdNumber has accepted: an ID that is too short makes Substring
 * throw, and non-digits make Convert.ToInt32 throw.
 */
using System;
using System.Globalization;

namespace BranoTor.Models.Helpers.Implementations
{
    public class ValidationHelper : Interfaces.IValidationHelper
    {
        /// <summary>
        /// Reads the birth date from the first six ID digits as yyMMdd; a year that would lie in the
        /// future belongs to the century before.
        /// </summary>
        public DateTime GetDateOfBirthFromId(string IdNumber)
        {
            // An empty or blank ID gives the current time rather than a birth date.
            if (String.IsNullOrWhiteSpace(IdNumber))
                return DateTime.Now;

            // A failed parse leaves temp as DateTime.MinValue, which is then returned unchanged.
            DateTime.TryParseExact(IdNumber.Substring(0, 6),
                       "yyMMdd",
                       CultureInfo.InvariantCulture,
                       DateTimeStyles.None,
                       out DateTime temp);

            if (temp > DateTime.Now)
                temp = temp.AddYears(-100);

            return temp;
        }

        public string GetGenderFromId(string IdNumber)
        {
            if (String.IsNullOrWhiteSpace(IdNumber))
                return null;

            int genderDecider = Convert.ToInt32(IdNumber.Substring(6, 4));
            // Digits seven to ten from 5000 upward mean male, and 0000 to 4999 mean female.
            if (genderDecider >= 5000)
            {
                return "Male";
            }
            else
            {
                return "Female";
            }

        }

        /// <summary>
        /// Only plain digits count, with no sign or whitespace.
        /// </summary>
        public bool IsNumeric(string text)
        {
            long result;
            return long.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out result);
        }

        public bool IsValidIdNumber(string IdNumber)
        {

            if (String.IsNullOrWhiteSpace(IdNumber))
                return false;

            //Get the length of the SA ID 13 numbers
            if (IdNumber.Length != 13 || !IsNumeric(IdNumber))
                return false;

            //Extract date of birth and validate it
            if (!DateTime.TryParseExact(IdNumber.Substring(0, 6),
                       "yyMMdd",
                       CultureInfo.InvariantCulture,
                       DateTimeStyles.None,
                       out DateTime tempDateTime))
                return false;
            // Formatting the parsed date back and comparing all six digits, in three pairs,
            // confirms the parse matched the input exactly.
            string tempString = tempDateTime.ToString("yyMMdd");

            if (tempString.Substring(0, 2) != IdNumber.Substring(0, 2) || tempString.Substring(2, 2) != IdNumber.Substring(2, 2) || tempString.Substring(4, 2) != IdNumber.Substring(4, 2))
                return false;


            //Luhn Test

            var total = default(int);
            int sum = 0;
            // Weights alternate 1, 2, 1, 2 from the first digit, so even-indexed digits count once
            // and odd-indexed ones are doubled.
            int multiple = 1;

            for (int i = 0; i < 13; ++i)
            {

                total = Convert.ToInt32(IdNumber[i].ToString()) * multiple;

                if (total > 9)
                {
                    // A doubled digit over 9 is replaced by the sum of its two digits, so 7 × 2 =
                    // 14 becomes 1 + 4 = 5.
                    total = Convert.ToInt32(total.ToString()[0].ToString()) + Convert.ToInt32(total.ToString()[1].ToString());
                }

                sum = sum + total;
                multiple = multiple % 2 == 0 ? 1 : 2;
            }
            // The number is valid only if the weighted sum is a multiple of 10.
            if ((sum % 10) != 0)
                return false;

            return true;
        }
    }
}
