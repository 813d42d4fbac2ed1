/*
 * Validates a User for sign-in: the email must be non-empty and well formed, and the password
 * non-empty.
 */
using CyveTix.Model;

namespace CyveTix
{
    public class LoginValidator : RSValidator<User>
    {
        public LoginValidator()
        {
            RuleFor(user => user.Email).NotEmpty().WithMessage(this["Registration_Lbl_EnterEmail"]);
            RuleFor(user => user.Email).EmailAddress().WithMessage(this["Login_Validation_InvalidEmail"]);
            RuleFor(user => user.Password).NotEmpty().WithMessage(this["Registration_Lbl_EnterPassword"]);
        }
    }
}
