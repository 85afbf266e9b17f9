/*
 * Runs EmployeePersonalDetailDtoValidator on hand-built DTOs and flattens each failure to
 * "Property: message" for comparison. The tests cover length limits, at the limit and one past it,
 * and the military fields, which are tied to gender and military state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorlevel.HR.DTO.Employee;
using Dorlevel.HR.Entity.Employee;
using HR.Validator.Employee;
using Xunit;

namespace HR.Validator.Employee.Tests
{
    public class EmployeePersonalDetailDtoValidatorTests
    {
        private static List<string> Errors(EmployeePersonalDetailDTO dto)
        {
            return new EmployeePersonalDetailDtoValidator().Validate(dto).Errors
                .Select(e => e.PropertyName + ": " + e.ErrorMessage).ToList();
        }

        /// <summary>
        /// With extra 0 every field sits at its limit: ExemptionReason 30, DisabilityDefinition 50,
        /// Convicted 250, ProfessionCode 15, ServiceRoutingCode 8, DisabilityDegree 100. With extra
        /// 1 each goes one past its limit. A male with the Exempt state is used so that an
        /// exemption reason is allowed.
        /// </summary>
        private static EmployeePersonalDetailDTO Exempt(int extra)
        {
            return new EmployeePersonalDetailDTO
            {
                Gender = GenderEnum.Male,
                MilitaryState = ListMilitaryStatuEnum.Exempt,
                ExemptionReason = new string('e', 30 + extra),
                DisabilityDefinition = new string('d', 50 + extra),
                DisabilityDegree = (byte)(100 + extra),
                Convicted = new string('c', 250 + extra),
                ProfessionCode = new string('p', 15 + extra),
                ServiceRoutingCode = new string('s', 8 + extra)
            };
        }

        [Fact]
        public void Lengths_AllowTheLimitAndRejectOneMore()
        {
            Assert.Empty(Errors(Exempt(0)));

            var errors = Errors(Exempt(1));
            // Exactly one failure per overlong field, so no other rule fires for this DTO.
            Assert.Equal(6, errors.Count);
            foreach (var name in new[] { "ExemptionReason", "DisabilityDefinition", "DisabilityDegree", "Convicted", "ProfessionCode", "ServiceRoutingCode" })
                Assert.Contains(errors, e => e.StartsWith(name + ":"));
        }

        [Fact]
        public void EmptyMilitaryState_RequiresTheMilitaryFieldsEmpty()
        {
            // A male with no military state and no military fields passes.
            Assert.Empty(Errors(new EmployeePersonalDetailDTO { Gender = GenderEnum.Male }));

            // A begin date with no military state breaks two rules at once.
            var errors = Errors(new EmployeePersonalDetailDTO { Gender = GenderEnum.Male, MilitaryStateBeginDate = new DateTime(2020, 1, 1) });
            Assert.Equal(2, errors.Count);
            Assert.Contains(errors, e => e.Contains("should be empty if military state has not any value"));
            Assert.Contains(errors, e => e.Contains("can only be used with male gender or military state"));
        }

        [Fact]
        public void Female_CarriesNoMilitaryState()
        {
            Assert.Empty(Errors(new EmployeePersonalDetailDTO { Gender = GenderEnum.Female }));

            // A female with a military state, a state date and a discharge location fails once for
            // each of these fields.
            var errors = Errors(new EmployeePersonalDetailDTO
            {
                Gender = GenderEnum.Female,
                MilitaryState = ListMilitaryStatuEnum.Done,
                MilitaryStateDate = new DateTime(2020, 1, 1),
                MilitaryDischargeLocationDesc = "Ankara"
            });
            Assert.Equal(new[] { "MilitaryState", "MilitaryStateDate", "MilitaryDischargeLocationDesc" },
                errors.Select(e => e.Substring(0, e.IndexOf(':'))));
        }

        [Fact]
        public void ExemptionReasonAndStateDate_FollowTheMilitaryState()
        {
            // Waiting with a state date is allowed.
            Assert.Empty(Errors(new EmployeePersonalDetailDTO
            {
                Gender = GenderEnum.Male,
                MilitaryState = ListMilitaryStatuEnum.Waiting,
                MilitaryStateDate = new DateTime(2020, 1, 1)
            }));

            // An exemption reason is refused unless the state is Exempt, and the message quotes
            // the value.
            var done = Errors(new EmployeePersonalDetailDTO { Gender = GenderEnum.Male, MilitaryState = ListMilitaryStatuEnum.Done, ExemptionReason = "sağlık" });
            Assert.Equal("ExemptionReason: Exemption Reason - sağlık can only be used with military state exepmt. Otherwise it should be empty.", Assert.Single(done));

            // Exempt with a state date gives exactly one failure.
            var exempt = Errors(new EmployeePersonalDetailDTO { Gender = GenderEnum.Male, MilitaryState = ListMilitaryStatuEnum.Exempt, MilitaryStateDate = new DateTime(2020, 1, 1) });
            Assert.Contains("can only be used with military state done exemption or postponed.", Assert.Single(exempt));
        }
    }
}
