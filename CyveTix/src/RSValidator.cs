using System.Text.RegularExpressions;
using FluentValidation;

namespace CyveTix
{
    public class RSValidator<T> : AbstractValidator<T>
    {
        public const int MaxLengthOfPhoneNumber = 15;
        public const string ValidPhoneMinLengthRegex = "^[+]?[0-9]{1,}$";
        public const string ValidPhoneMaxLengthRegex = "^[+]?[0-9]{1,15}$";

        public string this[string index]
        {
            get { return RSCommonUtility.GetLocalizedString(index); }
        }

        public RSValidator()
        {
        }

        /// <summary>
        /// Check for special characters in String.
        /// </summary>
        /// <returns><c>true</c>, if there are no special characters was thered, <c>false</c> otherwise.</returns>
        /// <param name="stringToCompare">String to compare.</param>
        public bool IsThereAnySpecialCharacter(string stringToCompare)
        {
            string strToVlaidate = stringToCompare;
            Regex r = new Regex(@"[^A-Za-z0-9 ]");
            return !r.Match(strToVlaidate).Success;
        }


    }
}
