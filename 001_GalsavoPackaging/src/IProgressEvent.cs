using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging
{
    /// <summary>
    /// 進捗コールバック
    /// </summary>
    [Guid("7F569E74-426C-42BB-B65B-C98BC686FA8E")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IProgressEvent
    {
        /// <summary>Open進捗コールバック</summary>
        [DispId(1)]
        ulong OpenProgress(double persentage);

        /// <summary>Save進捗コールバック</summary>
        [DispId(2)]
        ulong SaveProgress(double persentage);
    }

    /// <summary>進捗連絡デリゲート定義</summary>
    public delegate ulong ProgressEventDelegate(double persentage);
}
