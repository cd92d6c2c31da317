/*
 * Error gathers ErrorData entries, each pairing a message with the call stack at the moment it was
 * added, and keeps the newest entry first. Entries come from strings, exceptions or other Error
 * objects. ToString joins them with dashed separator lines. ToString(ErrorFormat) lets the
 * ErrorFormat enumeration choose between that plain text and a variant with stack frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace Beldevex.Designer.MediaExplorer.Utils
{
    public class ErrorData
    {
        public ErrorData(string message) : this(message, null)
        {
            Message = message;
        }

        /// <summary>
        /// Skips frame 0, which is GetStackTrace when Error.Add supplies the trace. Each later
        /// frame gets one more tab, so the third listed frame starts with two tabs. File and line
        /// come from debug symbols and are empty or zero without them.
        /// </summary>
        public ErrorData(string message, StackTrace stackTrace)
        {
            List<string> stackTraceList = new List<string>();
            string tabulacao = "";
            if (stackTrace != null)
            {
                for (int i = 1; i < stackTrace.FrameCount; i++)
                {
                    StackFrame frame = stackTrace.GetFrame(i);
                    stackTraceList.Add(string.Format("{0}Method: {1}{2}{3}File: {4}{5}{6}Line Number: {7}",
                        tabulacao,
                        frame.GetMethod(),
                        Environment.NewLine,
                        tabulacao,
                        frame.GetFileName(),
                        Environment.NewLine,
                        tabulacao,
                        frame.GetFileLineNumber()));

                    tabulacao += "\t";
                }
            }

            this.Message = message;
            this.StackTrace = stackTraceList.AsReadOnly();
        }

        public string Message { get; private set; }

        public System.Collections.ObjectModel.ReadOnlyCollection<string> StackTrace { get; private set; }
    }

    public class Error : IEnumerable<ErrorData>
    {
        protected List<ErrorData> errors = new List<ErrorData>();

        public Error()
        {
        }

        public Error(string message)
        {
            this.Add(message);
        }

        public Error(string message, Error error)
        {
            this.Add(message, error);
        }

        public Error(Exception exception)
        {
            this.Add(exception);
        }

        public Error(string message, Exception exception)
        {
            this.Add(message, exception);
        }

        /// <summary>
        /// Because entries are stored newest first, this is the oldest message, or null when there
        /// are none.
        /// </summary>
        public string Last
        {
            get
            {
                return this.errors.LastOrDefault()?.Message;
            }
        }

        /// <summary>
        /// After Add("a") then Add("b"), ToString gives b, then a line of five dashes, then a.
        /// </summary>
        public void Add(string message)
        {
            this.errors.Insert(0, new ErrorData(message, this.GetStackTrace()));
        }

        public void Add(Exception exception)
        {
            this.Add(exception.ToString());
        }

        /// <summary>
        /// The message ends up in front of the exception text.
        /// </summary>
        public void Add(string message, Exception exception)
        {
            this.Add(exception);
            this.Add(message);
        }

        public void Add(string message, Error error)
        {
            this.Add(error);
            this.Add(message);
        }

        /// <summary>
        /// The other Error's entries go in front, in their existing order. The ErrorData objects
        /// are shared, not copied.
        /// </summary>
        public void Add(Error error)
        {
            this.errors.InsertRange(0, error.errors);
        }

        private StackTrace GetStackTrace()
        {
            StackTrace stackTrace = new StackTrace(true);           // get call stack

            return stackTrace;
        }

        public override string ToString()
        {
            return this.errors.Any() ? string.Join(Environment.NewLine + "-----" + Environment.NewLine, this.errors.Select(p => p.Message)) : "";
        }

        public string ToString(ErrorFormat errorFormat)
        {
            return errorFormat.ToStringFunc(this);
        }

        IEnumerator<ErrorData> IEnumerable<ErrorData>.GetEnumerator()
        {
            return this.errors.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.errors.GetEnumerator();
        }

        public static implicit operator string(Error error) => error.ToString();
    }

    public class ErrorFormat : Enumeration
    {
        public static readonly ErrorFormat Standard = new ErrorFormat(0, "Standard", error => error.ToString());

        /// <summary>
        /// Prints each message followed by its stack lines, with no separator between entries.
        /// </summary>
        public static readonly ErrorFormat Detailed = new ErrorFormat(1, "Detailed", error => string.Join(Environment.NewLine, error.Select(p => p.Message + (p.StackTrace.Any() ? Environment.NewLine : "") + string.Join(Environment.NewLine, p.StackTrace))));

        /// <summary>
        /// The ids 0 and 1 and these names let FromValue and FromDisplayName find Standard and
        /// Detailed.
        /// </summary>
        public ErrorFormat(int id, string name, ToStringCallback toString) : base(id, name)
        {
            ToStringFunc = toString;
        }

        public ToStringCallback ToStringFunc { get;}

        public delegate string ToStringCallback(Error error);
    }
}
