/*
 * Exception for signature failures, derived from ApplicationException, with the usual constructors
 * so callers can attach a message and a cause.
 */
using System;

namespace telraTro {
    [Serializable]
    public class SignatureException: ApplicationException {
        /// <summary>
        /// Rebuilds the exception from serialized data when a serialized instance is read back.
        /// </summary>
        protected SignatureException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public SignatureException(string message, Exception innerException) : base(message, innerException) { }
        public SignatureException(string message) : this(message, null) { }
        /// <summary>
        /// Chains through the message constructor, so it ends with an empty message and a null
        /// inner exception.
        /// </summary>
        public SignatureException() : this("") { }
    }
}
