namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// The result of a blocking call together with the error that ended it, if any.
    /// </summary>
    public class SimpleResult<TResult, TError>
    {
        private readonly TResult _result;
        private readonly TError _error;

        public SimpleResult(TResult result, TError error)
        {
            _result = result;
            _error = error;
        }

        public TResult Result
        {
            get { return _result; }
        }

        public TError Error
        {
            get { return _error; }
        }
    }
}
