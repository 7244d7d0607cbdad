/*
 * A list of drawing elements that can be copied item by item and searched by drawing id. Because
 * it is itself a List, XmlSerializer treats it as the item list of VariableForm.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// 描画要素のリストを保持するクラス
    /// 少なくとも１つの描画要素が格納される
    /// </summary>
    public class XmlGraphicsHost : List<XmlDrawingBase>, ICloneable
	{
        /// <summary>
        /// 複製
        /// </summary>
        /// <returns>複製</returns>
        public object Clone()
        {
            XmlGraphicsHost result = new XmlGraphicsHost();
            foreach (XmlDrawingBase draiwng in this)
            {
                // Each item goes into the new list as its own Clone result, not as the same
                // reference.
                result.Add((XmlDrawingBase)draiwng.Clone());
            }
            return result;
        }

        /// <summary>
        /// Idで指定した図形
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns>Idをもつ図形</returns>
        public XmlDrawingBase this[uint id]
        {
            get
            {
                // Returns the first drawing with a matching Id, or null. An int argument selects
                // List's positional indexer instead, so an id must be passed as uint.
                return Find(drawing => (drawing.Id == id));
            }
        }
	}
}
