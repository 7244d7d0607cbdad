using System.Linq;
using System.IO;

namespace Galsavo.Packaging
{
    /// <summary>
    /// ストリーム拡張
    /// </summary>
    internal static class StreamExtension
    {
        /// <summary>
        /// コピー進捗機能付CopyToメソッド
        /// </summary>
        /// <param name="from">from Stream</param>
        /// <param name="to">to Stream</param>
        /// <param name="progressCallback">進捗時のイベント</param>
        public static void ProgressCopyStream(this Stream from, Stream to, ProgressEventDelegate progressCallback)
        {
            // The progress counter is a long, like the source length, so sources of 2 GB or more
            // still report right percentages.
            int bufferSize = 1048576; //1MB
            byte[] buffer = new byte[bufferSize];
            int readResult = 0;
            long progress = 0;
            long fileSize = from.Length;

            // Copies from the current position of from, but the percentage is based on the full
            // Length, so callers rewind first.
            while ((readResult = from.Read(buffer, 0, bufferSize)) > 0)
            {
                progress += readResult;
                to.Write(buffer, 0, readResult);
                // Callback return values are ignored, so a callback cannot cancel the copy; 100 is
                // always reported at the end.
                progressCallback((double)progress / (double)fileSize * 100);
            }
            progressCallback(100);
        }

        /// <summary>
        /// 先頭からストリームをコピーする
        /// </summary>
        public static void Copy(this Stream source, Stream target)
        {
            //ストリームのポジションを戻しておく
            source.Seek(0, SeekOrigin.Begin);
            // Copies from the start of both streams; target bytes past the copied length are not
            // truncated.
            target.Seek(0, SeekOrigin.Begin);

            byte[] buffer = new byte[1048576];  //1MB
            int readResult = 0;
            do
            {
                // Reads at most buffer length minus one bytes, and the final Write of zero bytes
                // is harmless.
                readResult = source.Read(buffer, 0, buffer.Length - 1);
                target.Write(buffer, 0, readResult);
            } while (readResult != 0);
        }
    }
}
