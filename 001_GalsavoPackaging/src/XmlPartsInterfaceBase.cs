/*
 * Base for objects that hold one package part as an XML object graph of type T and write it back.
 * An object is built with its package entry and part, then brought to life either by
 * InitializeXmlInstanse, which creates a fresh T, lets subclasses fill it through
 * OnXmlInitializeInstanse and writes it to the part at once, or by ParseXML, which reads the
 * part's stream into T. Both set IsInstanseActivated, which ValidateInstanse checks. Edits call
 * Modified to set IsModified on the package entry, Commit rewrites the whole part from the
 * in-memory instance, helpers delete or look up related parts by relationship type, and Dispose
 * only marks the object unusable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Packaging;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics.Contracts;
using System.Reflection;
namespace Galsavo.Packaging
{
    /// <summary>
    /// リソースパッケージのPartのXmlシリアライザです。
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal abstract class XmlPartsInterfaceBase<T> : IDisposable
        where T : class, ICruRetXmlRoot, new()
    {
        /// <summary>
        /// パッケージエントリの参照です。
        /// </summary>
        protected GalsavoPackage m_packEntry = null;
        
        /// <summary>
        /// パーツの参照です。
        /// </summary>
        protected PackagePart m_packagePart = null;

        /// <summary>
        /// XML形式のルート要素のインスタンスです。
        /// </summary>
        protected T m_xmlInstanse = null;

        /// <summary>
        /// シリアライザへの参照です。
        /// </summary>
        protected PackageXmlSerializer m_serializer = PackageXmlSerializer.GetInstanse();

        /// <summary>
        /// 要素が初期化し終わったか判定する属性です。
        /// </summary>
        public bool IsInstanseActivated { get; protected set; }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="packEntry">パッケージエントリへの参照です。</param>
        /// <param name="packagePart">パーツへの参照です。</param>
        internal XmlPartsInterfaceBase(GalsavoPackage packEntry, PackagePart packagePart)
        {
            // Nothing is read here; IsInstanseActivated stays false, so ValidateInstanse throws
            // until InitializeXmlInstanse or ParseXML runs.
            m_packEntry = packEntry;
            m_packagePart = packagePart;
        }

        /// <summary>
        /// ファイナライザです。
        /// </summary>
        ~XmlPartsInterfaceBase()
        {
            //解放済みでない場合
            if (m_blDisp == false)
            {
                // Passes false, the finalizer path, for an object that was never disposed.
                this.Dispose(false);
            }
        }

        /// <summary>
        /// 要素の初期化を行います。
        /// </summary>
        public void InitializeXmlInstanse()
        {
            //初期化
            m_xmlInstanse = new T();

            //生成したパーツの初期化
            OnXmlInitializeInstanse(ref m_xmlInstanse);

            //XMLインスタンスのフラッシュ
            OnFlushXML();

            //生成完了をフラグ
            IsInstanseActivated = true;
        }

        /// <summary>
        /// XML形式のファイルの解析をします。
        /// </summary>
        public void ParseXML()
        {
            //解析処理
            this.OnParseXML();

            //XML解析完了をフラグ
            this.IsInstanseActivated = true;
        }

        /// <summary>
        /// コンテンツのデータに更新が掛かったとき呼びます。
        /// </summary>
        public void Modified()
        {
            //フラグを更新する
            m_packEntry.IsModified = true;
        }

        /// <summary>
        /// XMLインスタンスの初期化イベントです。
        /// </summary>
        /// <param name="instanse"> XMLインスタンスです。</param>
        protected virtual void OnXmlInitializeInstanse(ref T instanse)
        { }

        /// <summary>
        /// XML形式のファイルの解析イベントです。
        /// </summary>
        protected virtual void OnParseXML()
        {
            //コンテンツパーツが存在する場合
            if (m_packagePart != null)
            {
                // Deserializes the whole part stream into m_xmlInstanse, replacing any earlier
                // instance.
                using (var stream = m_packagePart.GetStream())
                {
                    m_serializer.Deserialize(stream, out m_xmlInstanse);
                }
            }//end if
        }
        
        /// <summary>
        /// XMLインスタンスのフラッシュイベントです。
        /// </summary>
        protected virtual void OnFlushXML()
        {
            //初期化されている場合
            if (m_xmlInstanse != null)
            {
                // FileMode.Create truncates the part, so each flush rewrites it entirely from
                // m_xmlInstanse; a null instance writes nothing.
                using (var stream = m_packagePart.GetStream(FileMode.Create, FileAccess.Write))
                {
                    m_serializer.Serialize(stream, ref m_xmlInstanse);
                }
            }
        }

        /// <summary>
        /// パッケージ設定のコミットをします。
        /// </summary>
        public virtual void Commit()
        {
            //変更を適用するためにフラッシュ
            this.OnFlushXML();
        }

        /// <summary>
        /// このパーツに付随するすべてのパーツを消去します。
        /// </summary>
        public virtual void DeleteAllRelationalPart()
        {
            // Relationship ids are gathered first and deleted only after the loop, because
            // deleting them inside it would change the collection being enumerated. A target part
            // is deleted only when it exists.
            PackageRelationshipCollection relColl = m_packagePart.GetRelationships();

            List<string> relNames = new List<string>();
            foreach (PackageRelationship rel in relColl)
            {
                relNames.Add(rel.Id);

                //対象のパーツが存在する場合
                if (m_packagePart.Package.PartExists(rel.TargetUri))
                {
                    m_packagePart.Package.DeletePart(rel.TargetUri);
                }//end if
            }
            //パーツを消去したあと参照を解除
            foreach (string relName in relNames)
            {
                m_packagePart.DeleteRelationship(relName);
            }

            Modified();
        }

        /// <summary>
        /// 要素のインスタンスのインターフェースタイプを取得します。
        /// </summary>
        protected virtual Type GetInterfaceType()
        {
            //型情報取得
            Type thisType = this.GetType();

            //インターフェース一覧
            Type[] interfacesType = thisType.GetInterfaces();

            //必要なインターフェースを探す
            foreach (Type type in interfacesType)
            {
                //名前空間に一致してる場合
                if (type.Namespace.Contains("Galsavo.Packaging"))
                {
                    // Returns the first interface whose namespace contains Galsavo.Packaging, so
                    // IDisposable is skipped. Type.GetInterfaces returns no fixed order, so with
                    // several matches the one picked is not defined. The result only names the
                    // type in the exception ValidateInstanse throws.
                    return type;
                }
                
            }

            return null;
        }

        /// <summary>
        /// このインスタンスが使用可能か確認します。
        /// </summary>
        protected virtual void ValidateInstanse()
        {
            if (this.IsInstanseActivated == false)
            {
                // The interface lookup may return null, so ?. passes a null name to the exception
                // rather than failing here.
                throw new RPInvalidInstanseException(this.GetInterfaceType()?.Name, this.GetType().Name);
            }
        }
        /// <summary>
        /// オブジェクトがNullかチェックをします。
        /// </summary>
        /// <param name="validObj">確認するオブジェクトです。</param>
        /// <param name="objName">オブジェクトの名前です。
        /// エラー時に表示されます。</param>
        protected virtual void ValidateNull(object validObj, string objName)
        {
            //Nullかどうか判定
            if(validObj == null)
            {
                throw new RPNullObjectException(objName);
            }
        }

        /// <summary>
        /// 条件を満たしていないかをチェックをします。
        /// </summary>
        /// <param name="validate">確認する条件です。</param>
        /// <param name="objName">オブジェクトの名前です。
        /// エラー時に表示されます。</param>
        protected virtual void ValidateNull(bool validate, string objName)
        {
            //Nullかどうか判定
            if (validate == false)
            {
                // This overload throws when the condition is false, not when anything is null.
                throw new RPNullObjectException(objName);
            }
        }

        /// <summary>
        /// このパーツに付随する、特定タイプに一致するパーツを消去します。
        /// </summary>
        /// <param name="relType">
        /// 検索するパートの規定の種類の
        /// 相対関係の種類です。
        /// </param>
        public virtual void DeletePartAndRelationship(RelationshipType relType)
        {
            // The same two-pass deletion as DeleteAllRelationalPart, limited to relationships of
            // the given type.
            PackageRelationshipCollection relColl = 
                m_packagePart.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(relType));

            List<string> relNames = new List<string>();
            foreach (PackageRelationship rel in relColl)
            {
                relNames.Add(rel.Id);

                //対象のパーツが存在する場合
                if (m_packagePart.Package.PartExists(rel.TargetUri))
                {
                    m_packagePart.Package.DeletePart(rel.TargetUri);
                }//end if
            }
            //パーツを消去したあと参照を解除
            foreach (string relName in relNames)
            {
                m_packagePart.DeleteRelationship(relName);
            }

            Modified();
        }

        /// <summary>
        /// 対象か判断して該当するパーツを返します。
        /// </summary>
        /// <param name="rel">検索する相対関係の種類かです。</param>
        /// <returns> 存在しない場合nullを返します。</returns>
        public bool CheckRelationshipPart(RelationshipType relType, out PackageRelationship[] rel)
        {
            // rel stays null whenever false is returned, both when there is no part and when no
            // relationship of that type exists.
            rel = null;
            if (m_packagePart != null)
            {
                PackageRelationshipCollection relEnum =
                  m_packagePart.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(relType));

                //対象の参照が存在する場合
                if (relEnum.Count() > 0)
                {
                    rel = relEnum.ToArray();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 解放処理です。
        /// </summary>
        public void Dispose()
        {
            //解放処理
            this.Dispose(true);
            // Finalization is suppressed, so the finalizer will not run Dispose(false) after this.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 解放処理です。
        /// </summary>
        /// <param name="blDip">解放するか判定する属性です。</param>
        protected virtual void Dispose(bool blDip)
        {
            // Releases nothing: the part and package are untouched, and the object becomes
            // unusable only because ValidateInstanse now throws. m_blDisp records this for the
            // finalizer.
            this.IsInstanseActivated = false;
            m_blDisp = true;
        }

        /// <summary>
        /// 解放のステートを保持する属性です。
        /// </summary>
        protected bool m_blDisp = false;
    }
}
