/*
 * Stores a value in a dictionary keyed by a weak reference to a thread and creates it from a
 * factory on first read; StaticErrors specializes it so the value starts as an empty Error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Beldevex.Designer.MediaExplorer.Utils
{
    public class StaticErrors : StaticProperty<Error>
    {
        public StaticErrors() : base(() => new Error()) { }
    }
    public class StaticProperty<T>
    {
        private Func<T> GetNew;
        private WeakReference<Thread> currentThread = new WeakReference<Thread>(Thread.CurrentThread);
        private Dictionary<WeakReference<Thread>, T> Values = new Dictionary<WeakReference<Thread>, T>();
        public StaticProperty(Func<T> getNew = null)
        {
            // A reference-type T must be given a factory, else ArgumentException is thrown; value
            // types fall back to default(T).
            if (getNew == null && !typeof(T).IsValueType) throw new ArgumentException();
            GetNew = getNew ?? (() => default(T));
        }
        /// <summary>
        /// Inserts the factory's value when no entry exists yet, so a read always finds an entry.
        /// </summary>
        public T GetValue()
        {
            CleanWeakReferences();
            if (!Values.ContainsKey(currentThread)) Values.Add(currentThread, GetNew());
            return Values[currentThread];
        }
        public void SetValue(T value)
        {
            CleanWeakReferences();
            if (!Values.ContainsKey(currentThread)) Values.Add(currentThread, value);
            else Values[currentThread] = value;
        }
        public void CleanWeakReferences()
        {
            Thread t;
            for (int i = Values.Count() - 1; i > 0; i--)
                if (!Values.ElementAt(i).Key.TryGetTarget(out t)) Values.Remove(Values.ElementAt(i).Key);
        }
    }
}
