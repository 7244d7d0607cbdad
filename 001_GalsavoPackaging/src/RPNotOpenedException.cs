using System;

namespace Galsavo.Packaging
{
    /// <summary>
    /// Packageで使用するApplicationException を継承したクラス
    /// </summary>
    public class RPNotOpenedException : ApplicationException
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RPNotOpenedException() 
            : base("パッケージが開かれていません。")
        {
        }
    }
}
