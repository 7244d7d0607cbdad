/*
 * Base for brush XML elements. IsParent starts false and is never serialized. OnClone returns its
 * argument unchanged, so the OnClone chains of derived brushes end here.
 */
using System.Xml.Serialization;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// Brush要素の基底
    /// ブラシ要素は直接図形の属性として定義せず、派生したBrushHostに格納することにより図面を処理する。
    /// BrushHostは図形要素に格納し、図形が削除されてもブラシを持ち続けられるようにするため各図形に格納する。
    /// 各図形はIsBrushParentを持ち、要素内での格納、要素間での共有も可能とする。
    /// </summary>
    public abstract class XmlBrushBase : CloneableBase
    {
        /// <summary>
        /// Because of XmlIgnore, the flag is not written to XML, and after deserialization it keeps
        /// the false set by the constructor.
        /// </summary>
        [XmlIgnore]
        public bool IsParent { get; set; }

        protected override object OnClone(object obj)
        {
            return obj;
        }

        public XmlBrushBase()
        {
            IsParent = false;
        }
    }
}
