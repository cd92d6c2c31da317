/*
 * Carries a method's return value together with an optional Error and warning text; WasError is
 * true exactly when Error is non-null.
 */
using System;

namespace Beldevex.Designer.MediaExplorer.Utils
{
    public class MethodResult<T>
    {
        public bool WasError => Error != null;
        public Error Error { get; }
        public string Warning { get; set; }
        public T Result { get; }
        public MethodResult() : this(default(T)) { }
        public MethodResult(T result) : this(null, result) { }
        public MethodResult(Error error) : this(error, default) { }
        public MethodResult(Exception e) : this(new Error(e)) { }
        public MethodResult(Error error, T result)
        {
            Error = error;
            Result = result;
        }
        /// <summary>
        /// Implicit conversions let a method write return value, return error or return exception
        /// directly; converting back to T yields Result, which after an error is default(T), such
        /// as false for bool.
        /// </summary>
        public static implicit operator MethodResult<T>(T result) => new MethodResult<T>(result);
        public static implicit operator MethodResult<T>(Error error) => new MethodResult<T>(error);
        public static implicit operator MethodResult<T>(Exception exception) => new MethodResult<T>(exception);
        public static implicit operator T(MethodResult<T> methodResult) => methodResult.Result;
    }
}
