using System;

namespace GalroDex
{
    /// <summary>
    /// Provides a utility for validating alphanumeric strings
    /// </summary>
    public static class NameValidator
    {
        /// <summary>
        /// The ascii code value for "0"
        /// </summary>
        private const int ascii_0 = 48;

        /// <summary>
        /// The ascii code value for "9"
        /// </summary>
        private const int ascii_9 = 57;

        /// <summary>
        /// The ascii code value for "a"
        /// </summary>
        private const int ascii_a = 97;

        /// <summary>
        /// The ascii code value for "z"
        /// </summary>
        private const int ascii_z = 122;
        
        /// <summary>
        /// Tests if a character is a letter from a to z.
        /// </summary>
        /// <param name="character">Character to test.</param>
        /// <returns>True or false.</returns>
        public static bool IsAlphabetic(string character)
        {
            int chValue = Convert.ToInt32(Convert.ToChar(character.ToLower()));
            if ((chValue >= ascii_a) && (chValue <= ascii_z))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests if a character is a underscore
        /// </summary>
        /// <param name="character">Character to test.</param>
        /// <returns>True or false.</returns>
        public static bool IsUnderscore(string character)
        {
            return character.Equals("_");
        }
        
        /// <summary>
        /// Verifies if a character is a numeric serie from 0 to 9.
        /// </summary>
        /// <param name="character">The character to test.</param>
        /// <returns>True or false</returns>
        public static bool IsNumeric(string character)
        {
            int chValue = Convert.ToInt32(Convert.ToChar(character));

            if ((chValue >= ascii_0) && (chValue <= ascii_9))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests if a character is a numeric or alphabetic one from the phrase.
        /// </summary>
        /// <param name="character">Character to test.</param>
        /// <returns>True or false.</returns>
        public static bool IsAlphaNumeric(string character)
        {
            return IsAlphabetic(character) || IsNumeric(character);
        }

        /// <summary>
        /// Tests if a character is an alphabetic character or an underscore.
        /// </summary>
        /// <param name="character">The character to test.</param>
        /// <returns>True or false</returns>
        public static bool IsAlphaUnderscore(string character)
        {
            return IsAlphabetic(character) || IsUnderscore(character);
        }

        /// <summary>
        /// Tests if a character is an alpho numeric character or an underscore.
        /// </summary>
        /// <param name="character">The character to test.</param>
        /// <returns>True or false</returns>
        public static bool IsAlphaNumericUnderscore(string character)
        {
            return IsAlphaNumeric(character) || IsUnderscore(character);
        }
    }
}
