/*
 * Validates a User for sign-up: name, email, password, confirmation and mobile number must be
 * non-empty, the email must be well formed, and the password must match its confirmation.
 */
using CyveTix.Model;

namespace CyveTix
{
    /// <summary>
    /// Registration validator.
    /// </summary>
    public class RegistrationValidator : RSValidator<User>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CyveTix.RegistrationValidator"/> class.
        /// </summary>
        public RegistrationValidator()
        {
            RuleFor(user => user.Name).NotEmpty().WithMessage(this["Registration_Lbl_EnterName"]);
            RuleFor(user => user.Email).NotEmpty().WithMessage(this["Registration_Lbl_EnterEmail"]);
            RuleFor(user => user.Email).EmailAddress().WithMessage(this["Registration_Validation_InvalidEmail"]);
            RuleFor(user => user.Password).NotEmpty().WithMessage(this["Registration_Lbl_EnterPassword"]);
            RuleFor(user => user.ConfirmPassword).NotEmpty().WithMessage(this["Registration_Lbl_EnterConfirmPassword"]);
            // Unlike the change-password validator, this one reports the mismatch on Password; it
            // runs only when both are non-blank, so a blank field reports only its NotEmpty
            // message.
            RuleFor(user => user.Password).Equal(user => user.ConfirmPassword).When(user=> !string.IsNullOrWhiteSpace(user.Password) && !string.IsNullOrWhiteSpace(user.ConfirmPassword)).WithMessage(this["Registration_Validator_PassAndConfirmPassShouldMatch"]);
            RuleFor(user => user.MobNum).NotEmpty().WithMessage(this["Registration_Lbl_EnterMobNum"]);
        }
    }
}
