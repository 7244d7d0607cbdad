/*
 * Manages the ordered collection of drawing elements held by a page or dynamic form, handing out
 * typed wrappers for each item and creating, copying, moving and deleting items in place. Wrappers
 * are chosen by exact element type in GetGraphicsObj and built empty in CreateGraphicsObj, and
 * both pass on the same package entry, part and root so nested edits stay within one document.
 * Image blocks are copied through ImpIImageBlock.Clone so each copy gets its own image part and
 * relationship; other elements are cloned as XML alone. Most members throw
 * InvalidOperationException when no element is wrapped, and lookups that miss throw
 * ArgumentException.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// グラフィックスパックのインターフェースです。
    /// </summary>
    internal class ImpIGraphicsHost<TRoot> : XmlElementInterfaceBase<XmlGraphicsHost, TRoot>, IGraphicsHost
    {
        /// <summary>
        /// コンストラクタです。   
        /// </summary>
        /// <param name="packEntry">パッケージエントリへの参照です。</param>
        /// <param name="packagePart">パーツへの参照です。</param>
        public ImpIGraphicsHost(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement,
                                XmlGraphicsHost element)
            : base(packEntry, packagePart, rootElement, element)
        { }

        /// <summary>
        /// グラフィックスホストを複製します。
        /// </summary>
        /// <returns>複製されたインスタンスです。</returns> 
        public ImpIGraphicsHost<TRoot> Clone()
        {
            //複製処理
            if (m_element != null)
            {
                //複製された要素
                XmlGraphicsHost clonedElement = new XmlGraphicsHost();

                //読み込んだ要素の中から、対象にコピーしていく
                foreach (XmlDrawingBase element in m_element)
                {
                    //画像の場合のみ、画像パーツごと複製する
                    if (element is XmlImageBlock)
                    {
                        // A plain XML clone of an image would still name the original
                        // relationship, so the element is wrapped and cloned through
                        // ImpIImageBlock, which writes a new image part and points the copy at it.
                        // The returned host holds the copies but is not attached to any page.
                        var imageBlock = new ImpIImageBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                            (XmlImageBlock)element);


                        //複製された要素に加える.
                        clonedElement.Add(((ImpIImageBlock<TRoot>)imageBlock.Clone()).Element);
                    }
                    else
                    {
                        //複製された要素に加える.
                        clonedElement.Add((XmlDrawingBase)element.Clone());
                    }
                }

                //複製してコピーする.
                return new ImpIGraphicsHost<TRoot>(m_packEntry, m_packagePart,
                    m_rootElement, clonedElement);
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// 指定した識別子からグラフィックスオブジェクトを取得します。
        /// </summary>
        /// <param name="id">対象のID</param>
        /// <returns>取得されたグラフィックスオブジェクト</returns>
        public IDrawingBase GetGraphicsObj(uint id)
        {
            if (m_element != null)
            {
                //取得したグラフィックスデータの要素.
                XmlDrawingBase foundDrawing = m_element.Find(delegate (XmlDrawingBase drawing)
                {
                    // The first element with a matching Id is taken; a null result becomes an
                    // ArgumentException below.
                    return drawing.Id == id;
                });

                //ちゃんとあった場合
                if (foundDrawing != null)
                {
                    //戻り値となるインスタンス.
                    return GetGraphicsObj(foundDrawing);
                }
                else throw new ArgumentException("指定したIDは存在しません。", "id");
            }
            else throw new InvalidOperationException();
        }
        /// <summary>
        /// 指定したインデックスからグラフィックスオブジェクトを取得します。
        /// </summary>
        /// <param name="index">対象のインデックス</param>
        /// <returns>取得されたグラフィックスオブジェクト</returns>
        public IDrawingBase GetGraphicsObjFromIndex(int index)
        {
            // No range check is made here; only a null element at the index is turned into
            // ArgumentException.
            if (m_element != null)
            {
                //取得したグラフィックスデータの要素.
                XmlDrawingBase drawing = m_element[index];

                //ちゃんとあった場合
                if (drawing != null)
                {
                    //戻り値となるインスタンス.
                    return GetGraphicsObj(drawing);
                }
                else throw new ArgumentException("指定したindexは存在しません。", "index");
            }
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// グラフィックスオブジェクトを描画します。
        /// </summary>
        /// <param name="obj">指定したグラフィックスタイプ</param>
        /// <returns>追加されたグラフィックのインスタンスを返します。</returns>
        public IDrawingBase DrawGraphicsObj(GraphicsType type)
        {
            // CreateGraphicsObj returns null for a type it does not handle, which becomes
            // ArgumentException here; by then CreateGraphicsObj has already called Modified.
            if (m_element != null)
            {
                //グラフィックスの要素を作成
                ImpIDrawingBase<TRoot> element = this.CreateGraphicsObj(type);
                if (element != null)
                {
                    //描画
                    m_element.Add((XmlDrawingBase)element.XmlDrawingBase);

                    // The element was appended at the end, and the wrapper returned is the one
                    // CreateGraphicsObj built, so it edits the element just added.
                    Modified();
                    return element;
                }
                else throw new ArgumentException("指定したtypeは存在しません。", "type");
            }
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// 指定したグラフィックスオブジェクトから複製して描画します。
        /// </summary>
        /// <param name="obj">複製するグラフィックスオブジェクトです。</param>
        /// <returns>追加されたグラフィックのインスタンスを返します。</returns>
        public IDrawingBase DrawCopyGraphicsObj(IDrawingBase obj)
        {
            if (m_element != null)
            {
                // Only wrappers with the same TRoot pass this cast; anything else, null included,
                // becomes ArgumentException. The source may belong to another host.
                var drawingObj = obj as ImpIDrawingBase<TRoot>;
                if (drawingObj != null)
                {

                    //複製して挿入する.

                    //要素をコピーする(画像ブロックは画像パーツも複製する).
                    XmlDrawingBase cloneXmlDrawing = drawingObj.Clone().XmlDrawingBase;

                    //グラフィックスの挿入
                    m_element.Add(cloneXmlDrawing);

                    // The copy is appended at the end, and a fresh wrapper is built for it by
                    // exact type instead of returning the clone's own wrapper.
                    Modified();

                    //追加されたグラフィックオブジェクトを返す
                    return this.GetGraphicsObj(cloneXmlDrawing);
                }
                else throw new ArgumentException("指定したオブジェクトは存在しません。", "obj");
            }
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// グラフィックオブジェクトのグループ上の位置を取得します。
        /// </summary>
        /// <param name="obj">指定したグラフィックオブジェクトです。</param>
        /// <returns>取得した総数のインデックスです。</returns>
        public int IndexOfGraphicsObj(uint id)
        {
            if (m_element != null)
            {
                //検索対象となる要素
                XmlDrawingBase drawingBase = m_element[id];
                if (drawingBase != null)
                {
                    //検索してインデックスを返す.
                    return m_element.IndexOf(drawingBase);
                }
                else throw new ArgumentException("指定したIDは存在しません。", "id");
            }
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// グラフィックオブジェクトのグループ上の位置を入れ替えます。
        /// </summary>
        /// <param name="from">移動したいグラフィックオブジェクトのインデックスです。</param>
        /// <param name="to">移動先のインデックスです。</param>
        public void MoveGraphics(int from, int to)
        {
            if (m_element != null)
            {
                //要素を取得.
                XmlDrawingBase drawingBase = m_element[from];

                //順番入れ替え
                m_element.Insert(from < to ? to + 1 : to, drawingBase);

                // For example, with A,B,C and 0 to 2, inserting gives A,B,C,A and removing 0
                // leaves B,C,A.
                if (from < to)
                {
                    m_element.RemoveAt(from);
                }
                else
                {
                    // For a backward move the original sits one past from after the insert. For
                    // example, with A,B,C and 2 to 0, inserting gives C,A,B,C, and removing index
                    // 3 leaves C,A,B.
                    m_element.RemoveAt(from + 1);
                }

                Modified();
            }
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// 指定したグラフィックリストに含まれるグラフィック要素を削除します。
        /// </summary>
        /// <param name="id">削除するグラフィックの識別子です。</param>
        public void DeleteGraphics(uint id)
        {
            if (m_element != null)
            {
                //要素を取得.
                XmlDrawingBase drawingBase = m_element[id];
                // A missing id throws ArgumentException before anything is removed.
                if (drawingBase != null)
                {
                    //削除処理
                    m_element.Remove(drawingBase);
                    Modified();
                }
                else throw new ArgumentException("指定したIDは存在しません。", "id");
            }
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// グラフィックオブジェクトのグループを全て削除します。
        /// </summary>
        public void DeleteAllGraphics()
        {
            if (m_element != null)
            {
                m_element.Clear();
                Modified();
            }
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// ブラシの要素を作成します。
        /// </summary>
        /// <param name="type">ブラシの種類です。</param>
        /// <returns>ブラシのインターフェースを返します。</returns>
        public IBrushBase CreateBrush(BrushType type)
        {
            // Only SolidBrush is handled; any other type returns null. The brush is new and
            // unattached, and no change is flagged.
            ImpIBrushBase<TRoot> brush = null;

            switch (type)
            {
                //単色ブラシ
                case BrushType.SolidBrush:
                    brush = new ImpISolidBrush<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                        new XmlSolidBrush());
                    break;

                default:
                    break;
            }

            return brush;
        }

        /// <summary>
        /// ブラシの複製を行います。
        /// </summary>
        /// <param name="brush">対象のブラシです。</param>
        /// <returns>複製したブラシを返します。</returns>
        public IBrushBase CopyBrush(IBrushBase brush)
        {
            if(brush != null)
            {
                // The cast throws InvalidCastException for a brush that is not an ImpIBrushBase of
                // this root type.
                return((ImpIBrushBase<TRoot>)brush).Clone();
            }

            throw new ArgumentNullException("brush");
        }

        /// <summary>
        /// オブジェクトグループの総数を取得します。
        /// </summary>
        public int GraphicsObjCount
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.Count;
                }
                else throw new InvalidOperationException();
            }
        }
        //#####ふぁんくしょん#####.

        /// <summary>
        /// /描画の要素を作成します。
        /// </summary>
        /// <param name="gType">グラフィックスの種類です。</param>
        /// <returns>作成された要素のインスタンスのインターフェースを返します。</returns>
        private ImpIDrawingBase<TRoot> CreateGraphicsObj(GraphicsType gType)
        {
            //戻り値用のオブジェクト.
            ImpIDrawingBase<TRoot> drawingBase = null;

            // Builds a new empty element of the requested kind inside its wrapper without adding
            // it to the collection; the caller adds it. An unmatched type leaves the result null,
            // and Modified is still called in every case.
            switch (gType)
            {
                //直線の場合.
                case GraphicsType.Line:
                    drawingBase = new ImpILine<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                        new XmlLine());
                    break;

                //楕円の場合.
                case GraphicsType.Ellipse:
                    drawingBase = new ImpIEllipse<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                        new XmlEllipse());
                    break;

                //長方形の場合.
                case GraphicsType.Rectangle:
                    drawingBase = new ImpIRectangle<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                        new XmlRectangle());
                    break;

                //画像の場合.
                case GraphicsType.ImageBlock:
                    drawingBase = new ImpIImageBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                        new XmlImageBlock());
                    break;

                //テキストの場合.
                case GraphicsType.TextBlock:
                    drawingBase = new ImpITextBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                        new XmlTextBlock());
                    break;

                //ページ番号の場合.
                case GraphicsType.PageNumberBlock:
                    drawingBase = new ImpIPageNumberBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                        new XmlPageNumberBlock());
                    break;

                //連番の場合.
                case GraphicsType.SerialNumberBlock:
                    drawingBase = new ImpISerialNumberBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                        new XmlSerialNumberBlock());
                    break;

                //日付の場合.
                case GraphicsType.DateBlock:
                    drawingBase = new ImpIDateBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                        new XmlDateBlock());
                    break;

                //透かしの場合.
                case GraphicsType.WaterMarkBlock:
                    drawingBase = new ImpIWaterMarkBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                        new XmlWaterMarkBlock());
                    break;
            }

            //変更
            Modified();

            //対象のインターフェースを返す.
            return drawingBase;
        }

        /// <summary>
        /// グラフィックスの要素を取得します。
        /// </summary>
        /// <param name="drawingBase">対象のグラフィックスの要素</param>
        /// <returns>グラフィックスの型のインターフェースを返します。</returns>
        private ImpIDrawingBase<TRoot> GetGraphicsObj(XmlDrawingBase drawingBase)
        {
            //戻り値用のインターフェース.
            ImpIDrawingBase<TRoot>  gObj = null;

            //XMLの要素の型
            Type type = drawingBase.GetType();

            //直線の場合.
            if (type.Equals(typeof(XmlLine)))
            {
                // Matching uses the exact runtime type, so a subclass of a listed element, or any
                // unlisted type, leaves the result null.
                gObj = new ImpILine<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                        (XmlLine)drawingBase);

            }//楕円の場合.
            else if (type.Equals(typeof(XmlEllipse)))
            {
                gObj = new ImpIEllipse<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                       (XmlEllipse)drawingBase);
            }

            //長方形の場合.
            else if (type.Equals(typeof(XmlRectangle)))
            {
                gObj = new ImpIRectangle<TRoot>(m_packEntry, m_packagePart ,m_rootElement,
                     (XmlRectangle)drawingBase);
            }

            //画像の場合.
            else if (type.Equals(typeof(XmlImageBlock)))
            {
                gObj = new ImpIImageBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                    (XmlImageBlock)drawingBase);
            }
            //テキストの場合.
            else if (type.Equals(typeof(XmlTextBlock)))
            {
                gObj = new ImpITextBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                    (XmlTextBlock)drawingBase);
            }

            //ページ番号の場合.
            else if (type.Equals(typeof(XmlPageNumberBlock)))
            {
                gObj = new ImpIPageNumberBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                    (XmlPageNumberBlock)drawingBase);
            }

            //連番の場合.
            else if (type.Equals(typeof(XmlSerialNumberBlock)))
            {
                gObj = new ImpISerialNumberBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                    (XmlSerialNumberBlock)drawingBase);
            }

            //日付の場合.
            else if (type.Equals(typeof(XmlDateBlock)))
            {
                gObj = new ImpIDateBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                    (XmlDateBlock)drawingBase);
            }

            //透かしの場合.
            else if (type.Equals(typeof(XmlWaterMarkBlock)))
            {
                gObj = new ImpIWaterMarkBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement,
                    (XmlWaterMarkBlock)drawingBase);
            }

            //対象のインターフェースを返す.
            return gObj;
        }
    }
}//名前空間の終わり
