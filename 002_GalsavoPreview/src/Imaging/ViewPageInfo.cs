/*
 * Holds one preview page's size, number, rotation, image path, loaded image and blank flag, and
 * raises PropertyChanged for every set, even when the value is the same. IsActive is derived from
 * the image, path and blank fields, so each of those setters also raises IsActive; that is the
 * notification AsyncImage uses to toggle its loading animation. Equality goes by a Guid assigned
 * in the constructor, not by field values, so two pages with the same path and number are not
 * equal.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Galsavo.Preview.Imaging
{
	/// <summary>
	/// プレビューで表示するイメージのページ情報提供クラス
	/// INotifyPropertyChanged インターフェイス実装
	/// </summary>
	public class ViewPageInfo : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		private double _Width;
		public double Width
		{
			get { return _Width; }
			set
			{
				_Width = value;
				OnPropertyChanged("Width");
			}
		}

		private double _Height;
		public double Height
		{
			get { return _Height; }
			set
			{
				_Height = value;
				OnPropertyChanged("Height");
			}
		}

		private int _PageNumber;
		public int PageNumber
		{
			get { return _PageNumber; }
			set
			{
				_PageNumber = value;
				OnPropertyChanged("PageNumber");
			}
		}

		private ImageSource _ImageSource;
		public ImageSource ImageSource
		{
			get { return _ImageSource; }
			set
			{
				_ImageSource = value;
				OnPropertyChanged("ImageSource");
				OnPropertyChanged("IsActive");
			}
		}

		private string _ImagePath = null;
		public string ImagePath
		{
			get { return _ImagePath; }
			set
			{
				_ImagePath = value;
				OnPropertyChanged("ImagePath");
				OnPropertyChanged("IsActive");
			}
		}

		private bool _IsBlankPage;
		public bool IsBlankPage
		{
			get { return _IsBlankPage; }
			set
			{
				_IsBlankPage = value;
				OnPropertyChanged("IsBlankPage");
				OnPropertyChanged("IsActive");
			}
		}

		private double _ImageAngle;
		public double ImageAngle
		{
			get { return _ImageAngle; }
			set
			{
				_ImageAngle = value;
				OnPropertyChanged("ImageAngle");
			}
		}

		/// <summary>
		/// Read on each get from the static BookletPreviewDialog.UserFileMappedImage flag. Example:
		/// an image is set, the path is null and the page is not blank; the result is true with the
		/// flag on and false with it off.
		/// </summary>
		public bool IsActive
		{
			get
			{
				if (BookletPreviewDialog.UserFileMappedImage)
				{
					// UserFileMapped のイメージを表示 もしくは Path が null でブランクページ
					return (_ImageSource != null || _ImagePath != null || _IsBlankPage);
				}
				else
				{
					// Path が null でブランクページ
					return (_ImagePath != null || _IsBlankPage);
				}
			}
		}

		/// <summary>
		/// ページの固有IDを保持します。
		/// </summary>
		private Guid m_id = Guid.Empty;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ViewPageInfo()
		{
			// m_id is private and assigned only here, so each instance keeps the id it was given
			// at construction.
			m_id = Guid.NewGuid();
		}

		/// <summary>
		/// == 演算子のオーバーライド
		/// </summary>
		public static bool operator ==(ViewPageInfo infoA, ViewPageInfo infoB)
		{
			// The first check also makes two nulls equal; after that, one null against a non-null
			// is unequal.
			if (ReferenceEquals(infoA, infoB))
			{
				return true;
			}

			if ((object)infoA == null || (object)infoB == null)
			{
				return false;
			}

			return (infoA.m_id.Equals(infoB.m_id));
		}

		/// <summary>
		/// != 演算子のオーバーライド
		/// </summary>
		public static bool operator !=(ViewPageInfo infoA, ViewPageInfo infoB)
		{
			if (ReferenceEquals(infoA, infoB))
			{
				return false;
			}

			if ((object)infoA == null || (object)infoB == null)
			{
				return true;
			}

			return !(infoA.m_id.Equals(infoB.m_id));
		}

		/// <summary>
		/// Equals メソッドのオーバーライド
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			// Anything that is not a ViewPageInfo returns false; otherwise the two ids are
			// compared.
			if (!(obj is ViewPageInfo) && !obj.GetType().IsSubclassOf(typeof(ViewPageInfo)))
			{
				return false;
			}
			else
			{
				return m_id.Equals(((ViewPageInfo)obj).m_id);
			}
		}

		/// <summary>
		/// GetHashCode メソッドのオーバーライド
		/// </summary>
		public override int GetHashCode()
		{
			// Hashing the id keeps GetHashCode consistent with Equals and ==, so pages work as
			// dictionary keys.
			return m_id.GetHashCode();
		}

		/// <summary>
		/// Raises nothing when there are no subscribers.
		/// </summary>
		private void OnPropertyChanged(string proName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(proName));
			}
		}
	}
}
