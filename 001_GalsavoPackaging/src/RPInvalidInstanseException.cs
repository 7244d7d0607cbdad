using System;


namespace Galsavo.Packaging
{
    /// <summary>
    /// Packageで使用するApplicationException を継承したクラス
    /// </summary>
    public class RPInvalidInstanseException : ApplicationException
    {
        /// <summary>Contains message format for this exception.</summary>
        private static string errFormat = "オブジェクトはパッケージ内から既に破棄されています。 \nI/F : {0}   Object : {1}";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RPInvalidInstanseException(string IFName, string objName)
            : base(string.Format(errFormat, IFName, objName))
        {
        }
    }
}
