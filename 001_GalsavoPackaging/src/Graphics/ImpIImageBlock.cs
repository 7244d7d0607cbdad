/*
 * Wraps an image drawing whose picture lives in a separate package part, linked from the owning
 * part by an Image relationship whose id is stored in ImageSource. SetImageData copies a file into
 * a new part and repoints ImageSource, GetImageData finds the part by that id and writes it to a
 * file, and Clone duplicates both the element and the image part so copies never share one.
 * ImageOrigin and ImageScale are stored on the element, the origin as a string.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// 書き込み可能な画像オブジェクトです。
    /// </summary>
    internal class ImpIImageBlock<TRoot>: ImpIBoundsBase<TRoot>,IImageBlock
    {

        /// <summary>
        /// 描画の種類です。継承先で指定します。
        /// </summary>
        public override GraphicsType DrawingType
        {
            get { return GraphicsType.ImageBlock; }
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="packEntry">パッケージエントリのインスタンスです。</param>
        /// <param name="packagePart">パッケージパートのインスタンスです。</param>
        /// <param name="rootElement"> ルートのインスタンスです。</param>
        /// <param name="element">この抽象クラスの継承クラスが持つ要素の参照です。</param>
        public ImpIImageBlock(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, 
                            XmlImageBlock element)
            : base(packEntry, packagePart, rootElement, element)
        { }

        /// <summary>
        /// 要素を複製します。
        /// </summary>
        /// <returns><see cref="ImpIDrawingBase{TRoot}"/>を継承したクラスのインスタンスです。</returns>
        public override ImpIDrawingBase<TRoot> Clone()
        {
            if (m_element != null)
            {
                // The XML clone still carries the source's ImageSource relationship id, so the
                // image data is copied below to give the clone a part of its own.
                var cloneEle = ((XmlImageBlock)m_element.Clone());

                //現在参照している画像の関係を取得;
                //画像が重複してしまうのを防ぐ.

                var myRel = m_packagePart.GetRelationship(cloneEle.ImageSource);
                // When myRel is null or its target part does not exist, the clone fails with
                // InvalidOperationException instead of producing a copy without an image.
                if (myRel != null && m_packagePart.Package.PartExists(myRel.TargetUri))
                {
                    var myPart = m_packagePart.Package.GetPart(myRel.TargetUri);
                    //関係を追加
                    Uri imageUri = PackageHelper.GetPartUri(RelationshipType.Image, Guid.NewGuid().ToString());
                    // The new part gets a GUID-based URI so it cannot clash with existing image
                    // parts, and it keeps the source part's content type.
                    PackagePart targetPart = m_packagePart.Package.CreatePart(imageUri, myPart.ContentType);

                    // The relationship is created on the owning part, the same part GetImageData
                    // searches.
                    var imageRel = m_packagePart.CreateRelationship(imageUri,
                                                        TargetMode.Internal,
                                                        PackageHelper.GetRelationshipTypeString(RelationshipType.Image));

                    //パートにストリームを書き込む.
                    using (Stream s_target = targetPart.GetStream(FileMode.Create, FileAccess.Write))
                    {
                        using (Stream s_my = myPart.GetStream(FileMode.Open, FileAccess.Read))
                        {
                            // Copies the whole image, byte for byte, from the source part into the
                            // new one.
                            s_my.CopyTo(s_target);
                        }
                    }
                    // The clone now points at its own relationship, while the source element keeps
                    // the old one.
                    cloneEle.ImageSource = (imageRel.Id);
                    Modified();
                    return new ImpIImageBlock<TRoot>(m_packEntry, m_packagePart,
                        m_rootElement,cloneEle);
                }
                else throw new InvalidOperationException();
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// 画像のデカールの基準位置を取得、設定します。
        /// </summary>
        public Point ImageOrigin
        {
            get
            {
                if(m_element != null)
                {
                    // The origin is kept as text and parsed by Point.FromString on each read; the
                    // setter stores value.ToString().
                    return Point.FromString(((XmlImageBlock)m_element).ImageOrigin);
                }
                throw new InvalidOperationException();
            }
            set
            {
                if(m_element != null)
                {
                    ((XmlImageBlock)m_element).ImageOrigin = value.ToString();
                    Modified();
                    return;
                }
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 画像のデカールの倍率を取得、設定します。
        /// </summary>
        public double ImageScale
        {
            get
            {
                if (m_element != null)
                {
                    return ((XmlImageBlock)m_element).ImageScale;
                }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    ((XmlImageBlock)m_element).ImageScale = value;
                    Modified();
                    return;
                }
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 画像データを書き込みます。
        /// </summary>
        /// <param name="outpath">出力先のファイルパスです。</param>
        public void GetImageData(string outpath)
        {
            //出力先のディレクトリが存在しない場合
            if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(outpath))))
            {
                // The output directory is checked before the element, so a missing directory
                // throws DirectoryNotFoundException even when no element is wrapped.
                throw new DirectoryNotFoundException();
            }

            if (m_element != null)
            {
                Uri imageUri = null;

                //リレーションを取得
                PackageRelationshipCollection rels = m_packagePart.GetRelationshipsByType(
                    PackageHelper.GetRelationshipTypeString(RelationshipType.Image));

                // Only Image-type relationships of the owning part are scanned for the id held in
                // ImageSource.
                foreach (PackageRelationship rel in rels)
                {
                    //IDが一致した場合
                    if (((XmlImageBlock)m_element).ImageSource.Equals(rel.Id))
                    {
                        imageUri = rel.TargetUri;
                        break;
                    }
                }

                // If no relationship matched, imageUri stays null and the method returns without
                // writing a file or throwing.
                PackagePart part = null;

                //パーツが取得できた場合
                if (imageUri != null)
                {
                    if((part = m_packagePart.Package.GetPart(imageUri)) != null)
                    {
                        // FileMode.Create overwrites any existing file at outpath.
                        using (FileStream stream = new FileStream(outpath, FileMode.Create, FileAccess.Write))
                        {
                            using (Stream stream1 = part.GetStream())
                            {
                                stream1.CopyTo(stream);
                            }
                        }
                    }
                }
            }
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// 画像データを設定します。
        /// </summary>
        /// <param name="inpath">設定したいファイルパスです。</param>
        public void SetImageData(string inpath)
        {
            //対象のファイルが存在しない場合
            if (!File.Exists(inpath))
            {
                // A missing input file throws FileNotFoundException before the element or package
                // is touched.
                throw new FileNotFoundException();
            }

            if (m_element != null)
            {
                // The extension alone picks the content type of the new part, through
                // PackageHelper.GetContentTypeStringFromExt.
                string ext = Path.GetExtension(inpath);

                // Each call makes a fresh GUID-named part and a new relationship rather than
                // overwriting the current image.
                Uri targetUri = PackageHelper.GetPartUri(RelationshipType.Image, Guid.NewGuid().ToString());

                var rel = m_packagePart.CreateRelationship(targetUri, TargetMode.Internal,
                    PackageHelper.GetRelationshipTypeString(RelationshipType.Image));

                var part = m_packagePart.Package.CreatePart(targetUri, PackageHelper.GetContentTypeStringFromExt(ext));

                //パートにストリームを書き込む.
                using (FileStream s_my = new FileStream(inpath, FileMode.Open, FileAccess.Read))
                {
                    // Writes the file's bytes into the newly created part.
                    using (Stream s_target = part.GetStream())
                    {
                        s_my.CopyTo(s_target);
                    }
                }

                ((XmlImageBlock)m_element).ImageSource = (rel.Id);
                // Modified runs only after ImageSource holds the new relationship id.
                Modified();
            }
            else throw new InvalidOperationException();
        }
    }//インターフェースクラスの終わり
}//名前空間の終わり
