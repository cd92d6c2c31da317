/*
 * Gives a converter a typed default parameter, set at construction and replaceable later.
 */
using WPFGenericControls;

namespace Beldevex.Designer.MediaExplorer.Converters
{
    public abstract class ConverterSingleBinding<T> : ConverterSingleBinding where T : class
    {
        public ConverterSingleBinding(T parameter)
        {
            Parameter = parameter; 
        }
        public T Parameter { get; set; }

        /// <summary>
        /// A null or non-T binding parameter falls back to the stored Parameter.
        /// </summary>
        protected T SolveParameter(object parameter)
        {
            if (parameter is T)
                return (parameter as T);
            return Parameter;
        }
    }

}
