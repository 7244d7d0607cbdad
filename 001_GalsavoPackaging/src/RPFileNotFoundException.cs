using System.IO;

namespace Galsavo.Packaging
{
    /// <summary>
    /// Packageで使用するFileNotFoundException を継承したクラス
    /// </summary>
    public class RPFileNotFoundException : FileNotFoundException
    {
        /// <summary>Contains message format for this exception.</summary>
        private static string errFormat = "指定したファイルは存在しません。\nFile : {0}";

        /// <summary>
        /// ファイル名を設定するコンストラクタ
        /// </summary>
        /// <param name="fileName">対象ファイル名</param>
        public RPFileNotFoundException(string fileName)
            : base(string.Format(errFormat, fileName), fileName)
        {
        }
    }

}
