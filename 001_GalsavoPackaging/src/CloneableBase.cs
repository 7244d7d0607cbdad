/*
 * Gives XML model objects a random uint Id and a template-method deep clone: Clone creates a blank
 * instance of the runtime type, whose constructor gives it a fresh Id, and each subclass's OnClone
 * copies its own fields onto it. Equals and GetHashCode use only Id, so objects of different types
 * with equal Ids compare equal.
 */
using System;
using System.Xml.Serialization;

namespace Galsavo.Packaging
{
    public abstract class CloneableBase : ICloneable
    {
        /// <summary>一意の ID</summary>
        [XmlAttribute("Id")]
        public uint Id { get; set; }

        public object Clone()
        {
            // Activator.CreateInstance needs a public parameterless constructor on every concrete
            // subclass.
            return OnClone(Activator.CreateInstance(GetType()));
        }

        protected abstract object OnClone(object obj);

        public CloneableBase()
        {
            Id = CreateId();
        }

        protected static uint CreateId()
        {
            //流石に生成された値が衝突する事は無い筈
            return (uint)Guid.NewGuid().GetHashCode();
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType().IsSubclassOf(typeof(CloneableBase)) && (Id == ((CloneableBase)obj).Id);
        }
    }
}
