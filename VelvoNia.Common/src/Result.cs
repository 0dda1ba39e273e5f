using System.Dynamic;

namespace VelvoNia.Common
{
    /// <summary>
    /// Base class for all use case results in the device app, handles status and error code
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [System.Diagnostics.DebuggerDisplay("{Status}")]
    public abstract class Result<T>
    {
        public T Status { get; }

        /// <summary>
        /// Only positive codes count as errors, so zero and negative values mean no error.
        /// </summary>
        public bool HasErrorCode => ErrorCode > 0;

        public int ErrorCode { get; }

        public string[] Data { get; }

        protected Result(T status, int errorCode = 0, string[] data = null)
        {
            this.Status = status;
            this.ErrorCode = errorCode;
            // Data can be null when no data was supplied.
            this.Data = data;
        }
    }
}
