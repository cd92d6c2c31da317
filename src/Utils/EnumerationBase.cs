/*
 * Holds the Id and Name shared by typed enumerations. Only a constructor sets them, while
 * subclasses may still set BaseType.
 */
using System;

namespace Beldevex.Designer.MediaExplorer.Utils
{
    [Serializable]
    public abstract class EnumerationBase
    {
        protected EnumerationBase()
        {
        }

        protected EnumerationBase(int id, string name, Type baseType = null)
        {
            Id = id;
            Name = name;
            BaseType = baseType;
        }

        public int Id { get; }
        public string Name { get; }
        protected Type BaseType { get; set; }
    }
}
