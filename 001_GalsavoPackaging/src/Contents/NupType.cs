using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Contents
{
    /// <summary>
    /// NUP(面付け)に関する定義
    /// </summary>
    [Guid(@"9EDD1E22-4347-4276-80BF-0FB9C2F46BB5")]
    [ComVisible(true)]
    public enum NupType
    {
        /// <summary>面付けしない</summary>
        Off,
        /// <summary>面付けを2ページにする（左→右の順）</summary>
        N2,
        /// <summary>面付けを4ページにする（左上から右下に向かってページ並ぶ順）</summary>
        N4,
        /// <summary>面付けを8ページにする（左上から右下に向かって4列並ぶ順）</summary>
        N8
    }
}
