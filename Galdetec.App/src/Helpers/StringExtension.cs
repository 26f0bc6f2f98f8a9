using System;
using System.Collections.Generic;
using System.Linq;

namespace Galdetec.App.Helpers
{
    public static class StringExtension
    {
        /// <summary>
        /// Characters stripped by WithoutSpecialWhitespaces. Tabs and line feeds are not listed, so
        /// they are kept.
        /// </summary>
        private static readonly IEnumerable<char> InvisibleCharacters = new List<char>()
        {
            (char)0x0020,   //SPACE
            (char)0x00A0,   //NO-BREAK SPACE
            (char)0x2000,   //EN QUAD
            (char)0x2001,   //EM QUAD
            (char)0x2002,   //EN SPACE
            (char)0x2003,   //EM SPACE
            (char)0x2004,   //THREE-PER-EM SPACE
            (char)0x2005,   //FOUR-PER-EM SPACE
            (char)0x2006,   //SIX-PER-EM SPACE
            (char)0x2007,   //FIGURE SPACE
            (char)0x2008,   //PUNCTUATION SPACE
            (char)0x2009,   //THIN SPACE
            (char)0x200A,   //HAIR SPACE
            (char)0x2028,   //LINE SEPARATOR
            (char)0x205F,   //MEDIUM MATHEMATICAL SPACE
            (char)0x3000,   //IDEOGRAPHIC SPACE
            (char)0x200E,   //LEFT-TO-RIGHT MARK
        };

        /// <summary>
        /// The firsts character to upper.
        /// </summary>
        /// <param name="input">
        /// The input.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string FirstCharToUpper(this string input)
        {
            switch (input)
            {
                // Null and empty input throw instead of returning, so callers must check first.
                case null: throw new ArgumentNullException(nameof(input));
                case "": throw new ArgumentException($"{nameof(input)} cannot be empty", nameof(input));
                // ToUpper uses the current culture. Only the first character changes; the rest
                // stays as it is.
                default: return input.First().ToString().ToUpper() + input.Substring(1);
            }
        }

        /// <summary>
        /// Validity means System.Net.Mail.MailAddress accepts the text. Only FormatException
        /// becomes false; other exceptions still reach the caller.
        /// </summary>
        public static bool IsValidEmailAddress(this string emailAddress)
        {
            try
            {
                new System.Net.Mail.MailAddress(emailAddress);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public static string WithoutSpecialWhitespaces(this string input)
        {
            // This also removes ordinary spaces, so "a b" becomes "ab".
            return string.Join(string.Empty, input.Where(x => !InvisibleCharacters.Contains(x)));
        }
    }
}
