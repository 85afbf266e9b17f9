/*
 * Carries an outcome code and a message; Success is value 0, so it is the default.
 */
namespace EFaturaContracts.Result
{
    public class BaseResult
    {
        public ResultCodes ResultCode { get; set; }

        public string ResultMessage { get; set; }
    }

    public enum ResultCodes
    {
        Success,
        Error
    }
}
