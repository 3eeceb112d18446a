/*
 * Checks that each constructor of the two Encore exception types, and rebuilding one with
 * DataContractSerializer, appends the expected entry to the shared log file. Logged captures only
 * the text an action appends, and EntryAt finds one entry in that text by a pattern built from
 * Log's entry format.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Encore.CoreExceptions;
using Encore.Logger;
using Xunit;

namespace Encore.Tests
{
    /// <summary>
    /// The tests share the log file, so they stay in one class and run one after another
    /// </summary>
    public class ExceptionTests
    {
        /// <summary>
        /// A fresh value per test instance, so the messages and the entries they produce belong to
        /// this test alone.
        /// </summary>
        private readonly string id = Guid.NewGuid().ToString();

        [Fact]
        public void EncoreExceptionLogsAsItIsCreated()
        {
            AssertEachConstructorLogs(typeof(EncoreException),
                m => new EncoreException(m),
                (m, t) => new EncoreException(m, t),
                (m, i) => new EncoreException(m, i),
                (m, i, t) => new EncoreException(m, i, t),
                () => new EncoreException());
        }

        [Fact]
        public void EncoreSystemExceptionLogsAsItIsCreated()
        {
            AssertEachConstructorLogs(typeof(EncoreSystemException),
                m => new EncoreSystemException(m),
                (m, t) => new EncoreSystemException(m, t),
                (m, i) => new EncoreSystemException(m, i),
                (m, i, t) => new EncoreSystemException(m, i, t),
                () => new EncoreSystemException());
        }

        [Theory]
        [InlineData(typeof(EncoreException))]
        [InlineData(typeof(EncoreSystemException))]
        public void RebuiltExceptionKeepsItsMessageAndLogsItsRebuilding(Type type)
        {
            // Creation goes through the string constructor, so it logs too, but only the rebuild
            // below is captured.
            var original = (Exception)Activator.CreateInstance(type, "serialized " + id);
            var serializer = new DataContractSerializer(type);
            var stream = new MemoryStream();
            serializer.WriteObject(stream, original);
            // Rewinds the stream so ReadObject reads what WriteObject just wrote.
            stream.Position = 0;

            Exception rebuilt = null;
            string log = Logged(() => rebuilt = (Exception)serializer.ReadObject(stream));

            Assert.IsType(type, rebuilt);
            Assert.Equal(original.Message, rebuilt.Message);
            // The rebuilt exception is expected to log the no-information text under its own type.
            EntryAt(log, type, "No debug information given");
        }

        private void AssertEachConstructorLogs(Type own,
            Func<string, Exception> withMessage,
            Func<string, Type, Exception> withType,
            Func<string, Exception, Exception> withInner,
            Func<string, Exception, Type, Exception> withInnerAndType,
            Func<Exception> bare)
        {
            Exception inner = null;
            string log = Logged(() =>
            {
                try
                {
                    // Throwing gives the exception a stack trace, so its text, which the wrapping
                    // entries must carry, includes one.
                    throw withMessage("alone " + id);
                }
                catch (Exception caught)
                {
                    inner = caught;
                }
                withType("typed " + id, typeof(ExceptionTests));
                withInner("wrapping " + id, inner);
                withInnerAndType("typed wrapping " + id, inner, typeof(ExceptionTests));
                bare();
            });

            Assert.IsType(own, inner);
            Assert.Equal("alone " + id, inner.Message);
            int innerEntry = EntryAt(log, own, "alone " + id);
            EntryAt(log, typeof(ExceptionTests), "typed " + id);
            // The index comparison checks that the inner exception's entry was written before the
            // entry of the exception wrapping it.
            Assert.True(innerEntry < EntryAt(log, own, "wrapping " + id, inner));
            EntryAt(log, typeof(ExceptionTests), "typed wrapping " + id, inner);
            EntryAt(log, own, "No debug information given");
        }

        /// <summary>
        /// What the action appends to the log file
        /// </summary>
        private static string Logged(Action action)
        {
            // Records the file length before the action, or 0 when there is no file yet, so only
            // the new text is read back.
            long start = File.Exists(Log.FilePath) ? new FileInfo(Log.FilePath).Length : 0;
            action();
            using (var reader = new StreamReader(Log.FilePath))
            {
                reader.BaseStream.Seek(start, SeekOrigin.Begin);
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Where the log holds the entry, with the inner exception's text after it
        /// </summary>
        private static int EntryAt(string log, Type type, string message, Exception inner = null)
        {
            // Matches the timestamp layout that Log writes, then the literal type, message and
            // newline; with a null inner the interpolation adds nothing, so the pattern ends at
            // the newline.
            string pattern = @"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} ERROR "
                + Regex.Escape($"{type.FullName} {message}{Environment.NewLine}{inner}");
            // Multiline lets ^ match at the start of any entry, not just the first.
            Match entry = Regex.Match(log, pattern, RegexOptions.Multiline);
            Assert.True(entry.Success, $"No entry {type.FullName} {message} in:{Environment.NewLine}{log}");
            // The character position in the appended text, used to compare entry order.
            return entry.Index;
        }
    }
}
