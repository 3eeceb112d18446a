using System;
using System.Reflection;
using System.Runtime.Serialization;
using Encore.Logger;

namespace Encore.CoreExceptions
{
	/// <summary>
	/// The class that is responsible for handling exceptions and writing them to the log files
	/// </summary>
	[Serializable]
	public class EncoreException : Exception
    {
        // ReSharper disable once RedundantBaseConstructorCall
        /// <summary>
        /// Creates an EncoreException 
        /// </summary>
        public EncoreException(SerializationInfo info, StreamingContext context) 
			: base(info, context)
        {
			// Runs on deserialization too, so an exception rebuilt from a stream is logged again
			// with this placeholder, not its stored message.
			LogSelf("No debug information given");
		}

		/// <summary>
		/// Creates an EncoreException 
		/// </summary>
		public EncoreException()
        {
			// Logging happens at construction, not at throw, so an instance that is created and
			// never thrown is still logged.
			LogSelf("No debug information given");
		}

        /// <summary>
        /// Creates an EncoreException with an error message
        /// </summary>
        /// <param name="message">The error message added to the exception</param>
        public EncoreException(string message)
            : base(message)
        {
			LogSelf(message);
		}

		/// <summary>
		/// Creates an EncoreException with an inner exception
		/// </summary>
		/// <param name="message">The error message added to the exception</param>
		/// <param name="inner">The inner exception which is logged first in the error message thread for the logs</param>
		public EncoreException(string message, Exception inner)
            : base(message, inner)
        {
			// GetCurrentMethod here is the constructor, so the logged type is always
			// EncoreException, even when a derived class is being built.
			LogSelf(message, inner, MethodBase.GetCurrentMethod().DeclaringType);
		}

        /// <summary>
        /// Creates an EncoreException with an error message
        /// </summary>
        /// <param name="message">The error message added to the exception</param>
        public EncoreException(string message, Type type)
            : base(message)
        {
            // The caller names the source type, so the log can point at the class that raised the
            // error.
            LogSelf(message, type);
        }


        /// <summary>
        /// Creates an EncoreException with an inner exception
        /// </summary>
        /// <param name="message">The error message added to the exception</param>
        /// <param name="inner">The inner exception which is logged first in the error message thread for the logs</param>
        /// <param name="type">The type of class the exception was created from</param>
        public EncoreException(string message, Exception inner, Type type)
            : base(message, inner)
        {
            // The inner exception is passed along so the log records the underlying cause with
            // this message.
            LogSelf(message, inner, type);
        }

        private void LogSelf(object msg, Exception ex, Type type)
		{
			Log.LogError(msg, ex, type);
		}

		private void LogSelf(object msg)
		{
			// This always reports EncoreException as the source, because the method inspected is
			// this private helper.
			Log.LogError(msg, MethodBase.GetCurrentMethod().DeclaringType);
		}

        private void LogSelf(object msg, Type type)
        {
            Log.LogError(msg, type);
        }
    }
}
