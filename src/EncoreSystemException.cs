using System;
using System.Reflection;
using System.Runtime.Serialization;
using Encore.Logger;

namespace Encore.CoreExceptions
{
	/// <summary>
	/// This is the pseudo exception class the Encore libraries will use to throw System exceptions, it also logs the issues.
	/// </summary>
	[Serializable]
	public class EncoreSystemException : SystemException
    {
        // ReSharper disable once RedundantBaseConstructorCall
        public EncoreSystemException(SerializationInfo info, StreamingContext context) 
			: base(info, context)
        {
			// A deserialized instance logs this fixed text, so the log entry does not show the
			// original message.
			LogSelf("No debug information given");
		}

		/// <summary>
		/// Even a bare instance writes a log entry as soon as it is constructed.
		/// </summary>
		public EncoreSystemException()
        {
			LogSelf("No debug information given");
		}

		/// <summary>
		/// Creates the EncoreSystemException
		/// </summary>
		/// <param name="message">The error message that is added to the exception</param>
		public EncoreSystemException(string message)
            : base(message)
        {
			LogSelf(message);
		}

		/// <summary>
		/// Creates the EncoreSystemException
		/// </summary>
		/// <param name="message">The error message that is added to the exception</param>
		/// <param name="inner">The inner exception that is thrown with it</param>
		public EncoreSystemException(string message, Exception inner)
            : base(message, inner)
        {
			// The declaring type of this constructor is always EncoreSystemException, so derived
			// types are logged under this name.
			LogSelf(message, inner, MethodBase.GetCurrentMethod().DeclaringType);
		}

        /// <summary>
        /// Creates the EncoreSystemException
        /// </summary>
        /// <param name="message">The error message that is added to the exception</param>
        /// <param name="type">The type of class the exception was created from</param>
        public EncoreSystemException(string message, Type type)
            : base(message)
        {
            // Use this overload to log under the caller's class instead of the exception's own
            // type.
            LogSelf(message, type);
        }

        /// <summary>
        /// Creates the EncoreSystemException
        /// </summary>
        /// <param name="message">The error message that is added to the exception</param>
        /// <param name="inner">The inner exception that is thrown with it</param>
        /// <param name="type">The type of class the exception was created from</param>
        public EncoreSystemException(string message, Exception inner, Type type)
            : base(message, inner)
        {
            LogSelf(message, inner, type);
        }

        private void LogSelf(object msg, Exception ex, Type type)
		{
			Log.LogError(msg, ex, type);
		}

		private void LogSelf(object msg)
		{
			// GetCurrentMethod resolves to this helper, so the logged type is always
			// EncoreSystemException.
			Log.LogError(msg, MethodBase.GetCurrentMethod().DeclaringType);
		}

        private void LogSelf(object msg, Type type)
        {
            Log.LogError(msg, type);
        }
    }
}
