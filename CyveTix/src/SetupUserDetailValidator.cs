using CyveTix.Model;

namespace CyveTix
{
    /// <summary>
    /// Setup user detail validator.
    /// </summary>
    public class SetupUserDetailValidator : RSValidator<User>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CyveTix.SetupUserDetailValidator"/> class.
        /// </summary>
        public SetupUserDetailValidator()
        {
            RuleFor(user => user.Email).EmailAddress().WithMessage(this["Login_Validation_InvalidEmail"]);
            RuleFor(user => user.MobNum).NotEmpty().WithMessage(this["Registration_Lbl_EnterMobNum"]);
        }
    }
}
