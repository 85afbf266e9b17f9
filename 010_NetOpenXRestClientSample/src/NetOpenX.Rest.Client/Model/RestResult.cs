namespace NetOpenX.Rest.Client.Model
{
    /// <summary>
    /// What the service answers to every call: the data on success, the reason otherwise.
    /// </summary>
    public class RestResult<T>
    {
        public bool IsSuccessful { get; set; }
        public T Data { get; set; }
        public string ErrorDesc { get; set; }
    }
}
