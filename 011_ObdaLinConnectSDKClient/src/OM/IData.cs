/*
 * Response envelope holding data and error, both typed T; see Result.Data.
 */
namespace ObdaLin.Connect.SDK.Client.OM
{
    public class IData<T>
    {
        public T data;
        public T error;
    }
}
