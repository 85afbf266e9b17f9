using UIBoilerplate.HtmlTags.Conventions;

namespace UIBoilerplate.HtmlTags.Security
{
    public interface IFieldAccessService
    {
        AccessRight RightsFor(ElementRequest request);
    }

    /// <summary>
    /// Write is set only by the constructor and never changes afterwards.
    /// </summary>
    public class AccessRight
    {
        public AccessRight(bool write)
        {
            Write = write;
        }

        public bool Write { get; private set; }
    }
}
