/*
 * Implements the booklet, core, document and envelope property interfaces as thin wrappers over
 * the XmlDocument root. Each constructor passes the root and the matching child object to
 * XmlElementInterfaceBase, and each property forwards to m_element from that base. Every getter
 * and setter checks m_element first and throws InvalidOperationException when it is null, so
 * nothing is read or written in that case. Setters store the new value and then call the inherited
 * Modified(); getters never call it.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;


namespace Galsavo.Packaging.Document
{
    /// <summary>
    /// EVを表す。
    /// </summary>
    internal class ImpIEnvelopeProperties : XmlElementInterfaceBase<XmlEnvelopeProperties, XmlDocument>, IEnvelopeProperties
    {
        /// <summary>
        /// The envelope wrapper passes rootElement.EnvelopeProperties and declares no members of
        /// its own.
        /// </summary>
        public ImpIEnvelopeProperties(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart, XmlDocument rootElement)
            : base(packEntry, packagePart, rootElement, rootElement.EnvelopeProperties)
        {

        }
    }

    /// <summary>
    /// ブックレットプロパティを表す
    /// </summary>
    internal class ImpIBookletProperties : XmlElementInterfaceBase<XmlBookletProperties, XmlDocument>, IBookletProperties
    {
        /// <summary>
        /// Binds to rootElement.BookletProperties; the three properties below read and write that
        /// object through m_element.
        /// </summary>
        public ImpIBookletProperties(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart, XmlDocument rootElement)
            : base(packEntry, packagePart, rootElement, rootElement.BookletProperties)
        {

        }

        /// <summary>
        /// ブックレットにおける背幅を取得／設定します。
        /// </summary>
        public double SpineLength
        {
            get
            {
                // Getter and setter share one rule: with no element they throw, and with an
                // element they pass the value through without range checks, so a negative spine
                // length is stored as given.
                if (m_element != null)
                {
                    return m_element.SpineLength;
                }
                else
                {
                    // The exception carries no message; only its type tells callers that the
                    // element was absent.
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    // The value is written before Modified() runs, so the new value is already in
                    // place when Modified() is called.
                    m_element.SpineLength = value;
                    Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// 綴じ位置を取得／設定します。
        /// </summary>
        public BindingType BindingPosition
        {
            get
            {
                if (m_element != null)
                {
                    // BindingType is an enum, so any integer cast to it is accepted and stored.
                    return m_element.BindingPosition;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    m_element.BindingPosition = value;
                    Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// ドキュメントマージンを取得／設定します。
        /// </summary>
        public Margin Margin
        {
            get
            {
                if (m_element != null)
                {
                    // Returns m_element.Margin as stored; the setter replaces the whole Margin
                    // value at once.
                    return m_element.Margin;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    // Any Margin value is stored as given; its contents are not checked here.
                    m_element.Margin = value;
                    Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

    }

    /// <summary>コアプロパティを表す</summary>
    internal class ImpICoreProperties : XmlElementInterfaceBase<XmlCoreProperties, XmlDocument>, ICoreProperties
    {
        /// <summary>
        /// Binds to rootElement.CoreProperties, whose XmlCoreProperties keeps the two timestamps as
        /// strings.
        /// </summary>
        public ImpICoreProperties(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart, XmlDocument rootElement)
            : base(packEntry, packagePart, rootElement, rootElement.CoreProperties)
        {

        }

        /// <summary>
        /// 文書のタイトルを取得／設定します。
        /// </summary>
        public string Title
        {
            get
            {
                if (m_element != null)
                {
                    // Title, Subject, Creator, LastModifiedBy, Language and Version are plain
                    // strings, so null and empty values pass through unchanged in both directions.
                    return m_element.Title;
                }
                else
                {
                    throw new InvalidOperationException();
                }

            }
            set
            {
                if (m_element != null)
                {
                    m_element.Title = value;
                    // base.Modified() is written out because this class declares a Modified
                    // property, which hides the inherited method of that name; a bare Modified()
                    // here would refer to the property.
                    base.Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// 文書の件名を取得／設定します。
        /// </summary>
        public string Subject
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.Subject;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    m_element.Subject = value;
                    base.Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// 文書の作成者を取得／設定します。
        /// </summary>
        public string Creator
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.Creator;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    m_element.Creator = value;
                    base.Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// 文書の作成日時を取得／設定します。
        /// </summary>
        public DateTime Created
        {
            get
            {
                if (m_element != null)
                {
                    // Reading goes through XmlCoreProperties.Created, which parses the stored
                    // string on every call; a null or unparsable attribute makes this getter throw
                    // from the parse, not with InvalidOperationException.
                    return m_element.Created;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    // The value is stored as invariant-culture text, so a time with fractional
                    // seconds reads back without them, and the returned DateTime has Kind
                    // Unspecified.
                    m_element.Created = value;
                    base.Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// 文書の最終更新日時を取得／設定します。
        /// </summary>
        public DateTime Modified
        {
            // This property holds the document's last-modified time kept in the XML; it is a
            // different member from the inherited Modified() method that the setters call.
            get
            {
                if (m_element != null)
                {
                    // As with Created, each read parses the stored text again, so malformed text
                    // throws from the parse.
                    return m_element.Modified;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    m_element.Modified = value;
                    // Setting the timestamp counts as a change, so base.Modified() is called here
                    // as in every other setter of this class.
                    base.Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// 文書を最後に更新した人を取得／設定します。
        /// </summary>
        public string LastModifiedBy
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.LastModifiedBy;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    // No other setter in this class updates LastModifiedBy; callers set it
                    // themselves.
                    m_element.LastModifiedBy = value;
                    base.Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// 文書の主言語を取得／設定します。
        /// </summary>
        public string Language
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.Language;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    // Language is stored as given; it is not checked against culture names.
                    m_element.Language = value;
                    base.Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// 文書のバージョンを取得／設定します。
        /// </summary>
        public string Version
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.Version;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    // Version is free text; its format is not checked.
                    m_element.Version = value;
                    base.Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

    }

    /// <summary>ドキュメントプロパティを表す</summary>
    internal class ImpIDocProperties : XmlElementInterfaceBase<XmlDocProperties, XmlDocument>, IDocProperties
    {
        /// <summary>
        /// Binds to rootElement.DocProperties, whose constructor sets both paper sizes to A4.
        /// </summary>
        public ImpIDocProperties(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart, XmlDocument rootElement)
            : base(packEntry, packagePart, rootElement, rootElement.DocProperties)
        {

        }

        /// <summary>
        /// 表紙用紙サイズを取得／設定します。
        /// </summary>
        public PaperSize CoverSize
        {
            get
            {
                if (m_element != null)
                {
                    // PaperSize is a struct, so the caller gets a copy. Changing a field of that
                    // copy does not change the document until the whole value is assigned back
                    // through the setter, which is also the only path that calls Modified().
                    return m_element.CoverSize;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    // The new size is stored whole, even if its Size disagrees with its width and
                    // height; the dimensions are never recomputed from the paper type.
                    m_element.CoverSize = value;
                    Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// 本文用紙サイズを取得／設定します。
        /// </summary>
        public PaperSize ContentsSize
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.ContentsSize;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    // ContentsSize and CoverSize are stored separately, so setting one leaves the
                    // other unchanged.
                    m_element.ContentsSize = value;
                    Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }
        
        /// <summary>
        /// 表紙が指定されていないときの用紙をセットする給紙段を取得／設定します。
        /// </summary>
        public InputTrayType DefaultCoverTray
        {
            get
            {
                if (m_element != null)
                {
                    // Any InputTrayType value, including an integer cast to the enum, is stored as
                    // given.
                    return m_element.DefaultCoverTray;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    m_element.DefaultCoverTray = value;
                    Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// 本文が指定されていないときの用紙をセットする給紙段を取得／設定します。
        /// </summary>
        public InputTrayType DefaultContentsTray
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.DefaultContentsTray;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    // The two default trays are independent fields; setting one never changes the
                    // other.
                    m_element.DefaultContentsTray = value;
                    Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// 両面で印刷するかを取得／設定します。
        /// </summary>
        public bool IsDuplex
        {
            get
            {
                if (m_element != null)
                {
                    // IsDuplex starts as true from the XmlDocProperties constructor unless the
                    // loaded XML says otherwise.
                    return m_element.IsDuplex;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (m_element != null)
                {
                    // Setting false switches the document to one-sided output; the setter stores
                    // the value and calls Modified() like the others.
                    m_element.IsDuplex = value;
                    Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

    }
}
