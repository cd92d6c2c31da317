/*
 * Holds one folder entry with its path, flags and an item count. Only Count raises
 * PropertyChanged, so bound views update when the count changes but not when the other properties
 * do.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Beldevex.Designer.MediaExplorer
{
    public class Folder : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name. With no argument, the compiler fills in the
        /// calling member's name.
        /// </summary>
        void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public bool to_delete { get; set; }
        public string folder { get; set; }
        public string Path { get; set; }
        public bool Personal { get; set; }
        private int count;
        public int Count
        {
                get => count;
                set
                {
                    count = value;
                    NotifyPropertyChanged("Count");
                }
        }
    }
}
