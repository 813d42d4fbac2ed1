/*
 * Validates a User before a profile update: the name and mobile number must be present, the email
 * must be well formed, and the birth date must fall before now.
 */
using System;
using FluentValidation;
using CyveTix.Model;

namespace CyveTix.Validators
{
    public class UpdateProfileValidator : RSValidator<User>
    {        
        public UpdateProfileValidator()
        {
            RuleFor(user => user.Name).NotEmpty().WithMessage(this["Registration_Lbl_EnterName"]);
            RuleFor(user => user.Email).EmailAddress().WithMessage(this["Registration_Validation_InvalidEmail"]);           
            // Only the date part is compared with the current time, so a birth date of today
            // passes. A value that Convert.ToDateTime cannot parse throws instead of failing
            // validation.
            RuleFor(user => Convert.ToDateTime(user.birthdate).Date).LessThan(p => DateTime.Now).WithMessage(this["Registration_Lbl_EnterValidBirthdate"]);           
            RuleFor(user => user.MobNum).NotEmpty().WithMessage(this["Registration_Lbl_EnterMobNum"]);
        }
    }
}
