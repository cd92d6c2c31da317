/*
 * Implements WPF's ICommand by relaying Execute and CanExecute to delegates held in object-typed
 * form. Every constructor reduces its arguments to an Action<object> and an optional Func<object,
 * bool>: parameterless delegates are wrapped so they ignore the parameter, and the generic
 * subclasses wrap typed delegates so they cast the parameter first. The two-argument variant packs
 * its arguments into an object array that travels through the one-argument layer before being
 * unpacked. CanExecuteChanged is never raised on its own; callers must call
 * InvokeCanExecuteChanged when the delegate's answer may have changed.
 */
using System;
using System.Windows.Input;

namespace Beldevex.Designer.MediaExplorer
{
    /// <summary>
    /// A command whose sole purpose is to 
    /// relay its functionality to other
    /// objects by invoking delegates. The
    /// default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class meDelegateCommand : ICommand
    {
        #region Fields

        /// <summary>
        /// The object-typed delegates that every constructor and subclass finally stores here.
        /// </summary>
        readonly Action<object> _execute = null;
        /// <summary>
        /// A null value means the command can always execute.
        /// </summary>
        readonly Func<object, bool> _canExecute = null;

        #endregion // Fields

        #region Constructors

        public meDelegateCommand(Action<object> execute) : this(execute, null) { }

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public meDelegateCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            // A null Action or Action<T> also ends here, because Convert passes null through
            // unchanged.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Parameterless delegates are adapted by the Convert overloads below before reaching the
        /// main constructor.
        /// </summary>
        public meDelegateCommand(Action execute) : this(execute, null) { }

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public meDelegateCommand(Action execute, Func<bool> canExecute) : this(Convert(execute), Convert(canExecute)) { }
        #endregion // Constructors

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            // With no predicate the answer is true for any parameter, including null.
            return _canExecute == null ? true : _canExecute(parameter);
        }
        /// <summary>
        /// Bound controls re-query CanExecute only when this fires, which happens only through
        /// InvokeCanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter) { if (_execute != null) _execute(parameter); }

        public void InvokeCanExecuteChanged()
        {
            if (CanExecuteChanged != null) CanExecuteChanged(this, EventArgs.Empty);
        }

        static Action<object> Convert(Action myActionT)
        {
            if (myActionT == null) return null;
            // The wrapper discards whatever parameter the command receives.
            return new Action<object>(o => myActionT());
        }

        static Func<object, bool> Convert(Func<bool> myFuncT)
        {
            if (myFuncT == null) return null;
            return new Func<object, bool>(o => myFuncT());
        }

        /// <summary>
        /// Convenience overload for code callers; it passes null as the parameter.
        /// </summary>
        public bool CanExecute()
        {
            return _canExecute == null ? true : _canExecute(null);
        }

        public void Execute() { if (_execute != null) _execute(null); }
        #endregion // ICommand Members
    }

    /// <summary>
    /// Casts the incoming parameter to T before calling the typed delegates; a value of another
    /// type throws InvalidCastException, and null throws when T is a value type.
    /// </summary>
    public class DelegateCommand<T> : meDelegateCommand
    {
        public DelegateCommand(Action<T> execute) : this(execute, null) { }

        readonly Action<T> _execute = null;
        readonly Func<T, bool> _canExecute = null;

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
            : base(Convert(execute), Convert(canExecute))
        {
            _execute = execute;
            _canExecute = canExecute;
        }
        static Action<object> Convert(Action<T> myActionT)
        {
            if (myActionT == null) return null;
            // The cast runs on every call, not at construction.
            return new Action<object>(o => myActionT((T)o));
        }

        static Func<object, bool> Convert(Func<T, bool> myFuncT)
        {
            if (myFuncT == null) return null;
            return new Func<object, bool>(o => myFuncT((T)o));
        }

        /// <summary>
        /// The value is boxed to object and passes through the wrapper above, which casts it back
        /// to T.
        /// </summary>
        public void Execute(T t) { base.Execute(t); }
    }

    /// <summary>
    /// Uses an object array as the parameter: Execute(3, "x") builds { 3, "x" }, the inherited
    /// wrapper casts it to object[], and the wrapper built here casts element 0 to T1 and element 1
    /// to T2. An array shorter than two throws IndexOutOfRangeException.
    /// </summary>
    public class DelegateCommand<T1,T2> : DelegateCommand<object[]>
    {
        public DelegateCommand(Action<T1,T2> execute) : this(execute, null) { }

        readonly Action<T1, T2> _execute = null;
        readonly Func<T1, T2,bool> _canExecute = null;

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public DelegateCommand(Action<T1,T2> execute, Func<T1,T2, bool> canExecute)
            : base(Convert(execute), Convert(canExecute))
        {
            _execute = execute;
            _canExecute = canExecute;
        }
        public static Action<object[]> Convert(Action<T1, T2> myActionT)
        {
            if (myActionT == null) return null;
            return new Action<object[]>(o => myActionT((T1)o[0], (T2)o[1]));
        }

        public static Func<object[], bool> Convert(Func<T1, T2, bool> myFuncT)
        {
            if (myFuncT == null) return null;
            return new Func<object[], bool>(o => myFuncT((T1)o[0], (T2)o[1])); 
        }

        /// <summary>
        /// The array resolves to the inherited Execute(object[]), which starts the chain described
        /// above.
        /// </summary>
        public void Execute(T1 t1, T2 t2) { Execute(new object[] { t1, t2 }) ; }
    }

}
