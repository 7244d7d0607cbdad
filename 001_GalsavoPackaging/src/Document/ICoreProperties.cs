/*
 * Declares the COM-visible dual interface for a document's file metadata: title, subject, creator,
 * last modifier, language and version as strings, plus creation and modification times as
 * DateTime. Only the members are defined here, and how the values are stored is left to the
 * implementing class.
 */
using System.Runtime.InteropServices;
namespace Galsavo.Packaging.Document
{
    /// <summary>
    /// ファイルプロパティ
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [GuidAttribute("1327AF07-9B8F-4D66-A226-6FA261CA245F")]
    public interface ICoreProperties
    {
        /// <summary> 表題 </summary>
        string Title
        {
            // Marshaled as a null-terminated UTF-16 pointer instead of the BSTR that COM string
            // members use by default. Every string getter and setter in this interface does the
            // same.
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
            [param: MarshalAs(UnmanagedType.LPWStr)]
            set;
        }
        /// <summary> 件名 </summary>
        string Subject
        {
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
            [param: MarshalAs(UnmanagedType.LPWStr)]
            set;
        }
        /// <summary> 作成者 </summary>
        string Creator
        {
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
            [param: MarshalAs(UnmanagedType.LPWStr)]
            set;
        }
        /// <summary> 作成日時 </summary>
        System.DateTime Created { get; set; }
        /// <summary> 更新日時 </summary>
        System.DateTime Modified { get; set; }
        /// <summary> 最終更新ユーザ </summary>
        string LastModifiedBy
        {
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
            [param: MarshalAs(UnmanagedType.LPWStr)]
            set;
        }
        /// <summary> コンテンツの言語 </summary>
        string Language
        {
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
            [param: MarshalAs(UnmanagedType.LPWStr)]
            set;
        }
        /// <summary> バージョン </summary>
        string Version
        {
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
            [param: MarshalAs(UnmanagedType.LPWStr)]
            set;
        }
    }
}
