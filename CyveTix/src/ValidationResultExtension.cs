/*
 * Joins the messages of a FluentValidation result into one newline-separated string, returning an
 * empty string when there are no errors.
 */
using System.Linq;
using FluentValidation.Results;
using System.Text;

namespace CyveTix
{
    public static class ValidationResultExtension
    {
        public static string GetErrors(this ValidationResult validationResult)
        {
            var stringBuilder = new StringBuilder();
            if (validationResult.Errors != null && validationResult.Errors.Count > 0)
            {
                foreach (var error in validationResult.Errors)
                {
                    // A newline goes before each message once some text exists, so messages A and
                    // B give "A\nB"; a null first message adds nothing, and the next one starts
                    // the text.
                    if (stringBuilder.Length > 0)
                    {
                        stringBuilder.Append("\n" + error.ErrorMessage);
                    }
                    else
                    {
                        stringBuilder.Append(error.ErrorMessage ?? string.Empty);
                    }
                }
            }
            return stringBuilder.ToString();
        }
    }
}
