/*
 * Rejects an empty or malformed email string; each rule's message is the text the base indexer
 * returns for its key.
 */
using FluentValidation;
using CyveTix.Model;

namespace CyveTix.Validators
{
    public class ForgotPasswordValidator : RSValidator<string>
    {
        public ForgotPasswordValidator()
        {

            RuleFor(str => str).NotEmpty().WithMessage(this["ForgotPassword_Lbl_Email"]);
            RuleFor(str => str).EmailAddress().WithMessage(this["Login_Validation_InvalidEmail"]);


        }
    }
}
