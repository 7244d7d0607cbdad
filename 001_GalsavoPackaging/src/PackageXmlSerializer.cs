/*
 * Serializes and deserializes the four root types of the package parts through one shared
 * instance. The constructor builds one XmlSerializer per type and one set of writer settings.
 * Deserialize loads a stream into a DOM and reads its root element with the serializer chosen by
 * the type argument. Serialize picks the serializer and the default namespace from the object's
 * runtime type. Both wrap any failure in a plain Exception.
 */
using System;
using System.Text;

using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace Galsavo.Packaging
{
    /// <summary>
    /// パッケージのXMLシリアライズ、デシリアライズ処理クラス
    /// </summary>
    class PackageXmlSerializer
    {
        /// <summary>
        /// Created during type initialization, so a failing constructor surfaces as a
        /// TypeInitializationException on first use of the class, with the wrapped exception inside
        /// it.
        /// </summary>
        private static PackageXmlSerializer _singleton = new PackageXmlSerializer();

        private XmlSerializer _DocumentSerializer = null;
        private XmlSerializer _CoverGroupSerializer = null;
        private XmlSerializer _ContentsSerializer = null;
        private XmlSerializer _PdfInfoSerializer = null;
        private XmlWriterSettings _writerSettings = null;

        /// <summary>
        /// シリアライズで使う各種初期化
        /// </summary>
        /// <exception cref="Exception">個々の初期化で発生した例外をまとめて再Throw</exception>
        private PackageXmlSerializer()
        {
            // Each XmlSerializer is built once here and reused by every later call.
            try
            {
                _DocumentSerializer = new XmlSerializer(typeof(Document.XmlDocument));
                _ContentsSerializer = new XmlSerializer(typeof(Contents.XmlContents));
                _CoverGroupSerializer = new XmlSerializer(typeof(Cover.XmlCoverGroup));
                _PdfInfoSerializer = new XmlSerializer(typeof(Pdf.XmlPdfInfo));
            }
            catch (Exception e)
            {
                // 初期化で発生した例外を再スロー
                throw new Exception("XMLシリアライザーの初期化に失敗。", e);
            }

            _writerSettings = new XmlWriterSettings();
            _writerSettings.CheckCharacters = true;
            // CloseOutput is false, so disposing the writer in Serialize flushes it but leaves the
            // caller's stream open. Indent together with NewLineOnAttributes puts each attribute
            // on its own line.
            _writerSettings.CloseOutput = false;
            _writerSettings.ConformanceLevel = ConformanceLevel.Document;
            _writerSettings.Encoding = Encoding.UTF8;
            _writerSettings.Indent = true;
            _writerSettings.NamespaceHandling = NamespaceHandling.OmitDuplicates;
            _writerSettings.NewLineHandling = NewLineHandling.None;
            _writerSettings.NewLineOnAttributes = true;
            _writerSettings.OmitXmlDeclaration = false;
        }

        /// <summary>
        /// PackageXmlSerializerのインスタンス取得
        /// </summary>
        /// <returns></returns>
        public static PackageXmlSerializer GetInstanse()
        {
            return _singleton;
        }

        /// <summary>
        /// XMLデシリアライズ処理
        /// </summary>
        /// <typeparam name="RootType"></typeparam>
        /// <param name="xmlStream">XMLストリーム</param>
        /// <param name="deserializeObj">これに代入するデシリアライズしたオブジェクト</param>
        /// <exception cref="Exception">クラス内処理でのすべての例外を再スロー</exception>
        public void Deserialize<RootType>(Stream xmlStream, out RootType deserializeObj) where RootType :class, Galsavo.Packaging.ICruRetXmlRoot, new()
        {
            if (xmlStream == null)
            {
                throw new ArgumentNullException("xmlStream");
            }
            if (xmlStream.CanRead == false)
            {
                throw new ArgumentException("xmlStream");
            }

            XmlSerializer sel = null;

            Type typeX = typeof(RootType);

            try
            {
                // The whole stream is loaded into a DOM first. With XmlResolver null, no external
                // resource referenced by the XML is fetched, and PreserveWhitespace keeps
                // whitespace nodes.
                XmlDocument txml = new XmlDocument();     
                txml.PreserveWhitespace = true;
                txml.XmlResolver = null;
                txml.Load(xmlStream);

                XmlNodeReader txr = new XmlNodeReader(txml.DocumentElement);

               // Types are matched exactly against the four root types. For any other RootType,
               // sel stays null and the call ends in the exception below.
               if (typeX.Equals(typeof(Document.XmlDocument)))
                   sel = this._DocumentSerializer;
                else if(typeX.Equals(typeof(Cover.XmlCoverGroup)))
                    sel = this._CoverGroupSerializer;
                else if(typeX.Equals(typeof(Pdf.XmlPdfInfo)))
                    sel = this._PdfInfoSerializer;
                else if(typeX.Equals(typeof(Contents.XmlContents)))
                    sel = this._ContentsSerializer;

                deserializeObj = sel.Deserialize(txr) as RootType;
            }
            catch (Exception)
            {
                // Every failure, from malformed XML to an unmatched type, surfaces as this one
                // exception.
                throw new Exception("デシリアライズ失敗！");
            }
        }

        /// <summary>
        /// XMLシリアライズ処理
        /// </summary>
        /// <typeparam name="RootType">クラス型</typeparam>
        /// <param name="xmlStream">XMLストリーム</param>
        /// <param name="serializeObj">要素のオブジェクト</param>
        /// <exception cref="Exception">クラス内処理でのすべての例外を再スロー</exception>
        public void Serialize<RootType>(Stream xmlStream, ref RootType serializeObj) where RootType : class, Galsavo.Packaging.ICruRetXmlRoot, new()
        {
            if (serializeObj == null)
            {
                throw new ArgumentNullException("serializeObj");
            }


            XmlSerializer sel = null;
            // Binding the namespace to the empty prefix writes it as the root's default xmlns.
            // Passing explicit namespaces also leaves out the xsi and xsd declarations
            // XmlSerializer would otherwise add.
            XmlSerializerNamespaces xmlns = new XmlSerializerNamespaces(); 

            try
            {
                // The runtime type, not RootType, picks the serializer, so only an object of
                // exactly one of the four types is written.
                Type typeX = serializeObj.GetType();

                // GALSAVO XML仕様ドキュメント用
                if (typeX.Equals(typeof(Document.XmlDocument)))
                {
                    sel = this._DocumentSerializer;
                    xmlns.Add("", Namespaces.Document);
                }
                else if (typeX.Equals(typeof(Cover.XmlCoverGroup)))
                {
                    sel = this._CoverGroupSerializer;
                    xmlns.Add("", Namespaces.CoverGroup);
                }
                else if (typeX.Equals(typeof(Pdf.XmlPdfInfo)))
                {
                    sel = this._PdfInfoSerializer;
                    xmlns.Add("", Namespaces.PdfInfo);
                }
                else if (typeX.Equals(typeof(Contents.XmlContents)))
                {
                    sel = this._ContentsSerializer;
                    xmlns.Add("", Namespaces.Contents);
                }

                // The stream is not checked beforehand. A null stream fails inside
                // XmlWriter.Create and is wrapped by the catch below.
                using(XmlWriter xw = XmlWriter.Create(xmlStream,_writerSettings))
                {
                    sel.Serialize(xw, serializeObj, xmlns);
                }
            }
            catch (Exception e)
            {
                throw new Exception("シリアライズ失敗！",e);
            }
        }
    }
}
