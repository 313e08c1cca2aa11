/*
 * Declares an ID-number validity check, birth date and gender reads from that ID, and a
 * numeric-text test.
 */
using System;

namespace BranoTor.Models.Helpers.Interfaces
{
    public interface IValidationHelper
    {
        bool IsValidIdNumber(string IdNumber);
        DateTime GetDateOfBirthFromId(string IdNumber);
        bool IsNumeric(string text);
        string GetGenderFromId(string IdNumber);
    }
}
