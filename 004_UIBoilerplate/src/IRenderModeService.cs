namespace UIBoilerplate
{
    /// <summary>
    /// Declares no members, so it serves only as a type to depend on.
    /// </summary>
    public interface IRenderModeService
    {
    }
}
