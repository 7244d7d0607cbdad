/*
 * Carries the result of a queued page render to the completion handler. That result is the image
 * file path, its pixel size and, when loaded, the image itself, together with the parameter the
 * requester passed in, so the handler can tell which request finished.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Galsavo.Preview.Imaging
{
    /// <summary>
    /// 非同期のページ描画が完了したときに呼ばれるデリゲート
    /// </summary>
    public delegate void DrawImageCompletedHandler(DrawImageCompletedEventArgs args);

    /// <summary>
    /// 描画したページ画像の情報
    /// </summary>
    public class ImageInfo
    {
        /// <summary>描画した画像ファイルのパス</summary>
        public string ImagePath { get; set; }

        /// <summary>画像のサイズ</summary>
        public Size PageSize { get; set; }

        /// <summary>画像</summary>
        public ImageSource Image { get; set; }
    }

    /// <summary>
    /// 非同期のページ描画の完了イベントデータ
    /// </summary>
    public class DrawImageCompletedEventArgs : EventArgs
    {
        public DrawImageCompletedEventArgs(ImageInfo imageInfo, object userParam)
        {
            ImageInfo = imageInfo;
            // Passed back unchanged, so the requester can match the result to its own request.
            UserParam = userParam;
        }

        /// <summary>描画した画像の情報</summary>
        public ImageInfo ImageInfo { get; private set; }

        /// <summary>描画を依頼したときに渡したパラメータ</summary>
        public object UserParam { get; private set; }
    }
}
