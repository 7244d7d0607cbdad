using System;

namespace Galsavo.Packaging
{
    /// <summary>
    /// GalsavoPackage内部で使用するApplicationException を継承したクラス
    /// 操作対象のオブジェクトをnull で使用しようとした場合。
    /// </summary>
    public class RPNullObjectException : ApplicationException
    {
        /// <summary>Contains message format for this exception.</summary>
        private static string errFormat = "操作対象のオブジェクトがパッケージ内に存在しません。\n Object : {0}";

        /// <summary>
        /// オブジェクト名を設定するコンストラクタ
        /// </summary>
        /// <param name="objName">対象オブジェクト名</param>
        public RPNullObjectException(string objName)
            : base(string.Format(errFormat, objName))
        {
        }
    }
}
