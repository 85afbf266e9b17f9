namespace Dorlevel.EFatura
{
    public partial class EFaturaFacade
    {
        private object fObj;

        /// <summary>
        /// The UBL-TR document the facade works on.
        /// </summary>
        public object Document
        {
            get { return fObj; }
            set { fObj = value; }
        }
    }
}
