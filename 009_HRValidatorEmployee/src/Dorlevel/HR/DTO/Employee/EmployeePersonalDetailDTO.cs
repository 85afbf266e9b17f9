using System;
using Dorlevel.HR.Entity.Employee;

namespace Dorlevel.HR.DTO.Employee
{
    public class EmployeePersonalDetailDTO
    {
        /// <summary>
        /// Not nullable, so an unset Gender reads as Male, the first member.
        /// </summary>
        public GenderEnum Gender { get; set; }
        public ListMilitaryStatuEnum? MilitaryState { get; set; }
        public DateTime? MilitaryStateBeginDate { get; set; }
        public DateTime? MilitaryStateDate { get; set; }
        public string MilitaryDischargeLocationDesc { get; set; }
        public string ExemptionReason { get; set; }
        public string DisabilityDefinition { get; set; }
        /// <summary>
        /// A byte, so the degree ranges from 0 to 255 and is 0 when unset.
        /// </summary>
        public byte DisabilityDegree { get; set; }
        public string Convicted { get; set; }
        public string ProfessionCode { get; set; }
        public string ServiceRoutingCode { get; set; }
    }
}
