using System;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Document
{
    /// <summary>
    /// 綴じ位置
    /// </summary>
    [Guid("D080BD8E-317A-417E-9FAF-9E6495F489E9")]
    [ComVisible(true)]
    public enum BindingType
    {
        /// <summary>左綴じ製本</summary>
        Left,
        /// <summary>上綴じ製本</summary>
        Top,
        /// <summary>右綴じ製本</summary>
        Right
    }
}
