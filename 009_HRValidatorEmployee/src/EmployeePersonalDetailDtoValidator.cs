/*
 * Declares FluentValidation rules for an employee's personal details: length caps on text fields,
 * a cap on disability degree, and cross-field rules that tie the military-service fields to gender
 * and military state. All rules are registered in the constructor, and each one is checked on its
 * own, so one bad field can produce several messages.
 */
using FluentValidation;
using Dorlevel.HR.DTO.Employee;
using Dorlevel.HR.Entity.Employee;

namespace HR.Validator.Employee
{
    public class EmployeePersonalDetailDtoValidator : AbstractValidator<EmployeePersonalDetailDTO>
    {
        public EmployeePersonalDetailDtoValidator()
        {
            // The minimum of zero allows empty text, so only the upper bound is enforced.
            RuleFor(x => x.ExemptionReason).Length(0, 30);
            RuleFor(x => x.DisabilityDefinition).Length(0, 50);
            // The byte cast matches the property's type, so values from 101 to 255 fail.
            RuleFor(x => x.DisabilityDegree).LessThanOrEqualTo((byte)100);
            RuleFor(x => x.Convicted).Length(0, 250);
            RuleFor(x => x.ProfessionCode).Length(0, 15);
            RuleFor(x => x.ServiceRoutingCode).Length(0, 8);

            // FluentValidation fills in {PropertyName} and {PropertyValue} for each failing rule.
            var messageForEmpty = "{PropertyName} - {PropertyValue} should be empty if military state has not any value";
            // This condition applies to every rule inside the block.
            When(x => x.MilitaryState == null, () =>
            {
                RuleFor(x => x.MilitaryStateBeginDate).Must(x => !x.HasValue).WithMessage(messageForEmpty);
                RuleFor(x => x.MilitaryStateDate).Must(x => !x.HasValue).WithMessage(messageForEmpty);
                RuleFor(x => x.MilitaryDischargeLocationDesc).Must(string.IsNullOrEmpty).WithMessage(messageForEmpty);
                RuleFor(x => x.ExemptionReason).Must(string.IsNullOrEmpty).WithMessage(messageForEmpty);
            });

            var messageForGender = "{PropertyName} - {PropertyValue} can only be used with male gender or military state";

            // Female employees must have no military state.
            RuleFor(x => x.MilitaryState)
                .Must(x => !x.HasValue)
                .When(x => x.Gender == GenderEnum.Female)
                .WithMessage(messageForGender);
            RuleFor(x => x.MilitaryStateDate)
                .Must(x => !x.HasValue)
                .When(x => x.Gender == GenderEnum.Female || !x.MilitaryState.HasValue)
                .WithMessage(messageForGender);
            RuleFor(x => x.MilitaryStateBeginDate)
                .Must(x => !x.HasValue)
                .When(x => x.Gender == GenderEnum.Female || !x.MilitaryState.HasValue)
                .WithMessage(messageForGender);
            // These rules overlap with the block above, so a null state with a filled
            // ExemptionReason yields two failures.
            RuleFor(x => x.ExemptionReason)
                .Must(string.IsNullOrEmpty)
                .When(x => x.Gender == GenderEnum.Female || !x.MilitaryState.HasValue)
                .WithMessage(messageForGender);
            RuleFor(x => x.MilitaryDischargeLocationDesc)
                .Must(string.IsNullOrEmpty)
                .When(x => x.Gender == GenderEnum.Female || !x.MilitaryState.HasValue)
                .WithMessage(messageForGender);

            // A null state is excluded here because the earlier rules already cover it.
            RuleFor(x => x.ExemptionReason)
                .Must(string.IsNullOrEmpty)
                .When(x => x.MilitaryState != ListMilitaryStatuEnum.Exempt && x.MilitaryState != null)
                .WithMessage("{PropertyName} - {PropertyValue} can only be used with military state exepmt. Otherwise it should be empty.");
            
            // A date is accepted only with Done or Waiting, so Exempt with a date fails.
            RuleFor(x => x.MilitaryStateDate)
                .Must(x => !x.HasValue)
                .When(x => x.MilitaryState != ListMilitaryStatuEnum.Done && x.MilitaryState != ListMilitaryStatuEnum.Waiting 
                    && x.MilitaryState != null)
                .WithMessage("{PropertyName} - {PropertyValue} can only be used with military state done exemption or postponed.");
        }
    }
}
