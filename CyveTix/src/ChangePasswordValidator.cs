/*
 * Validates a User for the change-password form: the old password, new password and confirmation
 * must be non-empty, and the confirmation must equal the new password, with messages taken from
 * localized keys.
 */
using CyveTix.Model;

namespace CyveTix
{ 
    /// <summary>
    /// Change password validator.
    /// </summary>
    public class ChangePasswordValidator : RSValidator<User>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CyveTix.ChangePasswordValidator"/> class.
        /// </summary>
        public ChangePasswordValidator()
        {
            RuleFor(user => user.OldPassword).NotEmpty().WithMessage(this["Registration_Lbl_EnterOldPassword"]);
            RuleFor(user => user.Password).NotEmpty().WithMessage(this["Registration_Lbl_EnterNewPassword"]);
            RuleFor(user => user.ConfirmPassword).NotEmpty().WithMessage(this["Registration_Lbl_EnterConfirmPassword"]);
            // Runs only when both fields are non-blank, so a blank field reports only its NotEmpty
            // message and not a mismatch as well.
            RuleFor(user => user.ConfirmPassword).Equal(user => user.Password).When(user=> !string.IsNullOrWhiteSpace(user.Password) && !string.IsNullOrWhiteSpace(user.ConfirmPassword)).WithMessage(this["Registration_Validator_PassAndConfirmPassShouldMatch"]);
        }
    }
}
