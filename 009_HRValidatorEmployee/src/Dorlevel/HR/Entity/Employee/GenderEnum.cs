namespace Dorlevel.HR.Entity.Employee
{
    public enum GenderEnum
    {
        /// <summary>
        /// Male is 0, the value of an unset GenderEnum.
        /// </summary>
        Male,
        Female
    }
}
