namespace Dorlevel.HR.Entity.Employee
{
    /// <summary>
    /// The DTO holds this as nullable, so no member stands for an unknown state.
    /// </summary>
    public enum ListMilitaryStatuEnum
    {
        Done,
        Exempt,
        Waiting
    }
}
