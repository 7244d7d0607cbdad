using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace Galsavo.Preview.Imaging
{
    //----------------------------------
    /*
        WPF Image source class.
        Obtain a bitmap file path, and acquire a new buffer from the bitmap file path on CopyPixelsCore() method.
        This class utilize file mapped buffer as WPF BitmapSource.
     */
    public class FileMappedBitmap : DisposableBitmap 
    {
        /// <summary>
        /// Protection and access flags for a read-only view. The file is opened for reading, and
        /// other handles may still read it while it is mapped.
        /// </summary>
        private uint PAGE_READONLY = 0x02;                  //read only
        private uint FILE_MAP_READ = 0x0004;                     //Read ONLY
        private uint GENERIC_READ = 0x80000000;                        //generic read
        private uint FILE_SHARE_READ = 0x00000001;                       //Read
    
        private IntPtr m_hFile = IntPtr.Zero;
        private IntPtr m_hFileMap = IntPtr.Zero;
        private IntPtr m_pBmpView = IntPtr.Zero;
    
        //WIN32 API
        [DllImport("kernel32.dll", EntryPoint = "CreateFile", SetLastError = true)]
        static extern IntPtr CreateFile(
            string IpFileName,
            uint dwDesiredAccess,
            uint dwShareMode,
            IntPtr IpSecurityAttributes,
            uint dwcreationDisposition,
            uint dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        [DllImport("kernel32.dll", EntryPoint = "CreateFileMapping", SetLastError = true)]
        static extern IntPtr CreateFileMapping(
            IntPtr hFile,
            IntPtr lpFileMappingAttributes,
            uint flProtect,
            uint dwMaximumSizeHigh,
            uint dwMaximumSizeLow,
            string lpName);

        [DllImport("kernel32.dll", EntryPoint = "MapViewOfFile", SetLastError = true)]
        static extern IntPtr MapViewOfFile(
            IntPtr hFileMappingObject,
            uint dwDesiredAccess,
            uint dwFileOffsetHigh,
            uint dwFileOffsetLow,
            uint dwNumberOfBytesToMap);

        [DllImport("kernel32.dll", EntryPoint = "UnmapViewOfFile", SetLastError = true)]
        static extern bool UnmapViewOfFile(IntPtr lpBaseAddress);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
        static extern int CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory", SetLastError = true)]
        static extern IntPtr CopyMemory(IntPtr Destination, IntPtr Source, int Length);

        //----------------------------------
        //member variable

        private long m_bottomPixelLineAdd = 0;
        /// <summary>
        /// Header data parsed by BitmapInfoHelper.Load. While this is null, the size properties
        /// report NaN or 0 and Format reports Bgr32.
        /// </summary>
        private BmpInitData m_bmpInitData = null;

        private string _ImagePath = "";
        /// <summary>
        /// Set only when Inititalize or ImagePath both parses the header and maps the file, and
        /// cleared by CloseImageResource. CopyPixelsCore copies nothing while this is false, and
        /// CreateFileMapSection refuses to map again while it is true.
        /// </summary>
        private bool m_initBmp = false;
    
        //----------------------------------
        //accessor

        public string ImagePath
        {
            get { return _ImagePath; }
            set
            { 
                if (_ImagePath == value) { return; }

                // The previous view and handles are released before the new file is parsed, so
                // changing the path does not leave the old mapping open.
                _ImagePath = value;
                CloseImageResource();
                if (BitmapInfoHelper.Load(value, out m_bmpInitData))
                {
                    m_initBmp = CreateFileMapSection(value);
                }
                    
            }
        }
    
        /// <summary>
        /// A 24-bit header maps to Bgr24. Any other bit count, or no header at all, is reported as
        /// Bgr32.
        /// </summary>
        public override System.Windows.Media.PixelFormat Format
        {
            get 
            {
                if (m_bmpInitData == null)
                {
                    return PixelFormats.Bgr32;
                }
                else if (m_bmpInitData.BmpInfoHeader.biBitCount == 24)
                {
                    return PixelFormats.Bgr24;
                }
                else
                {
                    return PixelFormats.Bgr32;
                }
            }

        }

        /// <summary>
        /// DPI is fixed at 96, so Width and Height in device-independent units equal the pixel
        /// counts from the header.
        /// </summary>
        public override double DpiX
        {
            get
            {
                return 96;
            }
        }

        /// <summary>
        /// Gets the DpiY property.
        /// </summary>
        public override double DpiY
        {
            get 
            {
                return 96;
            }
        }
    
        /// <summary>
        /// Before a file is loaded, Height and Width are NaN, while PixelHeight and PixelWidth are
        /// 0.
        /// </summary>
        public override double Height
        {
            get 
            {
                if(m_bmpInitData != null)
                {
                    return m_bmpInitData.BmpInfoHeader.biHeight;
                }
                return double.NaN;
            }

        }
    
        public override double Width
        {
            get 
            {
                if(m_bmpInitData != null)
                {
                    return m_bmpInitData.BmpInfoHeader.biWidth;
                }
                return double.NaN;
            }
        }
    
        public override int PixelHeight
        {
            get
            {
                if (m_bmpInitData != null)
                {
                    return m_bmpInitData.BmpInfoHeader.biHeight;
                }
                return 0;
            }
    
        }
    
        public override int PixelWidth
        {
            get
            {
                if (m_bmpInitData != null)
                {
                    return m_bmpInitData.BmpInfoHeader.biWidth;
                }
                return 0;
            }
        }

        /// <summary>
        /// No metadata is exposed for mapped images.
        /// </summary>
        public override ImageMetadata Metadata
        {
            get { return null; }
        }
    
        //----------------------------------
        //Constructor

        /// <summary>
        /// constructor
        /// </summary>
        public FileMappedBitmap()
            : base()
        {
        }

        /// <summary>
        /// constructor with initializing buffer
        /// </summary>
        public FileMappedBitmap(string filePath)
            :base()
        {
            // A failed load leaves the instance uninitialized rather than throwing. CopyPixelsCore
            // then returns without touching the buffer.
            this.Inititalize(filePath);
        }

        //----------------------------------
        //Method

        /// <summary>
        /// initialize member variables
        /// </summary>
        public void Inititalize(string filePath)
        {
            //create mapped from given file path
            if (BitmapInfoHelper.Load(filePath, out m_bmpInitData)
                && CreateFileMapSection(filePath))
            {
                m_initBmp = true;
            }
        }

        /// <summary>
        /// Map bitmap file into memory
        /// </summary>
        private bool CreateFileMapSection(string filePath)
        {
            if (m_initBmp == true)
            {
                return false;
            }

            // The file, the mapping and the view are created in that order, each from the previous
            // handle. On an early return, the handles already stored stay in their fields and are
            // closed by CloseImageResource.
            m_hFile = CreateFile(filePath, GENERIC_READ, FILE_SHARE_READ, IntPtr.Zero, 3, 0x80, IntPtr.Zero);
            // Both -1 and zero are treated as a failed handle.
            if (m_hFile == new IntPtr(-1) || m_hFile == IntPtr.Zero)
            {
                return false;
            }

            // Zero maximum sizes make the mapping cover the whole file.
            m_hFileMap = CreateFileMapping(m_hFile, IntPtr.Zero, PAGE_READONLY, 0, 0, null);
            if (m_hFileMap == new IntPtr(-1) || m_hFileMap == IntPtr.Zero)
            {
                return false;
            }

            // The view length comes from bfSize in the file header, so the view spans the bytes
            // the header declares.
            m_pBmpView = MapViewOfFile(m_hFileMap, FILE_MAP_READ, 0, 0, m_bmpInitData.BmpFileHeader.bfSize);
            if (m_pBmpView == new IntPtr(-1) || m_pBmpView == IntPtr.Zero)
            {
                m_pBmpView = IntPtr.Zero;
                return false;
            }

            //Get mapped memory end
            this.m_bottomPixelLineAdd = m_pBmpView.ToInt64()
                                    + (long)m_bmpInitData.BmpFileHeader.bfOffBits
                                    + ((long)m_bmpInitData.Stride * m_bmpInitData.BmpInfoHeader.biHeight);

            return true;
        }
        /// <summary>
        /// Close bitmap resource
        /// </summary>
        private void CloseImageResource()
        {
            // Resources are released in reverse order of creation: view, then mapping, then file
            // handle. Each field is reset to zero so a second call does nothing.
            if (m_pBmpView != IntPtr.Zero)
            {
                UnmapViewOfFile(m_pBmpView);
                m_pBmpView = IntPtr.Zero;
            }
            if (m_hFileMap != IntPtr.Zero)
            {
                CloseHandle(m_hFileMap);
                m_hFileMap = IntPtr.Zero;
            }
            if (m_hFile != IntPtr.Zero)
            {
                CloseHandle(m_hFile);
                m_hFile = IntPtr.Zero;
            }
            // PixelBuffer is freed here with Marshal.FreeHGlobal, so whatever sets it must
            // allocate it with Marshal.AllocHGlobal.
            if(m_bmpInitData != null && m_bmpInitData.PixelBuffer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(m_bmpInitData.PixelBuffer);
                m_bmpInitData.PixelBuffer = IntPtr.Zero;
            }
            // From here on, the size properties report NaN or 0 until another file is loaded.
            m_bmpInitData = null;
            m_initBmp = false;
        }
    
        /// <summary>
        /// This method return the instance of FileMappedBitmap, this method use on WPF Freezable class method.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            // The new instance starts with no file mapped.
            return new FileMappedBitmap();
        }

        /// <summary>
        /// This method copies the bitmap lines from the mapped file buffer, reading bottom-up from "m_bottomPixelLineAdd".
        /// </summary>

        protected override void CopyPixelsCore(Int32Rect sourceRect, int stride, int bufferSize, IntPtr buffer)
        {
            // Nothing is copied unless a file is mapped and its header is loaded.
            if (!m_initBmp
                || m_pBmpView == IntPtr.Zero
                || m_bmpInitData == null)
            {
                return;
            }

            // An empty rectangle means the whole image.
            if (sourceRect == Int32Rect.Empty || (sourceRect.Width == 0 && sourceRect.Height == 0))
            {
                sourceRect = new Int32Rect(0, 0, this.PixelWidth, this.PixelHeight);
            }
            //----------------------------------
            // Get bottom-up mapped memory pointer from filebuffer

            int loopEnd = sourceRect.Y + sourceRect.Height;
            for (int y = sourceRect.Y; y < loopEnd; ++y)
            {
                // Rows in the file are stored bottom-up, so row y starts (y+1) strides before the
                // end of the pixel data. Example: width 100 at 24 bpp gives stride
                // ((2400+31)/32)*4 = 300. With height 50 and bfOffBits 54, the end is
                // view+54+15000, and row 0 starts at view+54+14700. The copy starts at column X
                // of that row and takes the bytes of Width pixels.
                Int64 bmpAdr = m_bottomPixelLineAdd - ((y + 1) * (long)m_bmpInitData.Stride)
                    + ((long)sourceRect.X * m_bmpInitData.BmpInfoHeader.biBitCount / 8);
                Int64 renderBufAdr = buffer.ToInt64() + ((long)stride * (y - sourceRect.Y));

                IntPtr origBuffer   = new IntPtr(bmpAdr);
                IntPtr destBuffer   = new IntPtr(renderBufAdr);

                CopyMemory(destBuffer, origBuffer, (sourceRect.Width * m_bmpInitData.BmpInfoHeader.biBitCount + 7) / 8);
            }
        }

        /// <summary>
        /// Dispose buffered information
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Handles and the pixel buffer are released only on the disposing path.
            if (disposing)
            {
                CloseImageResource();
            }
             
            base.Dispose(disposing);
        }
    


    }

    //-------------------------------
    //Data struct
    //----------------
    public class BITMAPFILEHEADER
    {
        /// <summary>
        /// On-disk byte offsets of the 14-byte file header. Load reads the fields in this order.
        /// </summary>
        public UInt16 bfType;           // 0x00-0x01
        public UInt32 bfSize;           // 0x02-0x05
        public UInt16 bfReserved1;      // 0x06-0x07
        public UInt16 bfReserved2;      // 0x08-0x09
        public UInt32 bfOffBits;        // 0x0a-0x0d
    }

    public class BITMAPINFOHEADER
    {
        /// <summary>
        /// On-disk byte offsets of the 40-byte info header that follows the file header.
        /// </summary>
        public UInt32 biSize;           // 0x0e-0x11
        public Int32 biWidth;           // 0x12-0x15
        public Int32 biHeight;          // 0x16-0x19
        public UInt16 biPlanes;         // 0x1a-0x1b
        public UInt16 biBitCount;       // 0x1c-0x1d
        public UInt32 biCompression;    // 0x1e-0x21
        public UInt32 biSizeImage;      // 0x22-0x25
        public Int32 biXPelsPerMeter;   // 0x26-0x29
        public Int32 biYPelsPerMeter;   // 0x2a-0x2d
        public UInt32 biClrUsed;        // 0x2e-0x31
        public UInt32 biClrImportant;   // 0x32-0x35
    }
} 
