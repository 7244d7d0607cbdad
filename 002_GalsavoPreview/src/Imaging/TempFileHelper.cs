/*
 * Keeps a cache folder under the user's temp path for page image files. The static constructor
 * runs on first use of the class and either empties a folder already there or creates it.
 * GetPageImageCashName hands out unique file paths inside it, and ClearTemp deletes its files.
 */
using System;
using System.IO;
using System.Windows;
using System.Collections.Generic;
using Galsavo.Preview.Threading;

namespace Galsavo.Preview.Imaging
{
    public class TempFileHelper
    {
        private static string m_tempDirPath;

        static TempFileHelper()
        {
            m_tempDirPath = Path.GetTempPath() + "BookletPreviewCash";

            if (Directory.Exists(m_tempDirPath))
                ClearTemp();
            else
                Directory.CreateDirectory(m_tempDirPath);
        }

        /// <summary>
        /// 画像キャッシュファイル名を取得
        /// </summary>
        public static string GetPageImageCashName()
        {
            // Only builds a new GUID-based path; no file is created here.
            return m_tempDirPath + "\\" + Guid.NewGuid().ToString() + ".cash";
        }

        /// <summary>
        /// 一時展開したファイルを削除
        /// </summary>
        public static void ClearTemp()
        {
            if (Directory.Exists(m_tempDirPath))
            {
                IEnumerable<string> files = Directory.EnumerateFiles(m_tempDirPath);
                foreach (string file in files)
                {
                    try
                    {
                        // A failed delete, such as of a file still open, is ignored so the
                        // remaining files are still tried; only files directly in the folder are
                        // enumerated.
                        File.Delete(file);
                    }
                    catch (Exception) { }
                }
            }
        }
    }
}
