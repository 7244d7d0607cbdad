/*
 * Base for wrappers that expose an XML element of type T through an interface while keeping the
 * package, the package part and the root element it came from. Derived wrappers receive these four
 * values in the constructor, read and write m_element, and call Modified after each change.
 */
using System.IO.Packaging;

namespace Galsavo.Packaging
{
    /// <summary>
    /// インターフェースメソッドが実装されたクラスの基底クラス
    /// </summary>
    /// <typeparam name="T">XmlElement型</typeparam>
    /// <typeparam name="TRoot">ルートElement型</typeparam>
    internal class XmlElementInterfaceBase<T, TRoot>
    {
        #region Protected Field

        protected PackagePart m_packagePart = null;//未保存変更対象ファイル（Reference/File or Reource）
        protected GalsavoPackage m_packEntry = null;//書き込みが行われた特に Save()する
        protected T m_element = default(T);
        protected TRoot m_rootElement = default(TRoot);
        #endregion

        #region Public Property

        public T Element { get { return m_element; } }

        /// <summary>
        /// Sets the package's IsModified flag; it needs a non-null package because every wrapper
        /// setter calls it.
        /// </summary>
        public void Modified() { m_packEntry.IsModified = true; }

        #endregion

        /// <summary>コンストラクタ</summary>
        protected XmlElementInterfaceBase(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, T element)
        {
            m_packEntry = packEntry;
            m_rootElement = rootElement;
            m_packagePart = packagePart;
            m_element = element;
        }

        #region Protected Mehtod

        /// <summary>必須プロパティがnullでないか確認</summary>
        /// <param name="validObj">nullチェックしたいインスタンス</param>
        /// <param name="objName">例外に含めたい要素名</param>
        protected virtual void ValidateNull(object validObj, string objName)
        {
            // Raises RPNullObjectException with objName so the error names the missing element.
            if (validObj == null)
            {
                throw new RPNullObjectException(objName);
            }
        }

        /// <summary>必須プロパティがnullでないか確認</summary>
        /// <param name="validate">検証条件</param>
        /// <param name="objName">例外に含めたい要素名</param>
        protected virtual void ValidateNull(bool validate, string objName)
        {
            // The caller passes the result of its own test, so false means missing; checks other
            // than a plain null test can raise the same exception.
            if (!validate)
            {
                throw new RPNullObjectException(objName);
            }
        }
        #endregion

    }
}
