using System.IO;

namespace Galsavo.Packaging
{
    /// <summary>
    /// Packageで使用するDirectoryNotFoundException を継承したクラス
    /// ディレクトリパスが見つからない場合に使用
    /// </summary>
    public class RPDirectoryNotFoundException : DirectoryNotFoundException
    {
        /// <summary>Contains message format for this exception.</summary>
        private static string errFormat = "指定したディレクトリは存在しません。\nDir : {0}";

        /// <summary>
        /// ディレクトリ名を設定するコンストラクタ
        /// </summary>
        /// <param name="dirName">対象ディレクトリ名</param>
        public RPDirectoryNotFoundException(string dirName)
            : base(string.Format(errFormat, dirName))
        {
        }
    }
}
