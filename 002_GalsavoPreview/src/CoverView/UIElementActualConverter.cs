using System;
using System.Windows;
using System.Windows.Data;
using Galsavo.Preview.ContentsView;

namespace Galsavo.Preview.CoverView
{
	/// <summary>
	/// UIElement の Actual値をコンバートするコンバータです。
	/// </summary>
	public class UIElementActualConverter : IValueConverter
	{
		/// <summary>
		/// XAMLからSourceValue から TargetValue  へ変換を行います。
		/// </summary>
		/// <param name="value">バインディングソース値</param>
		/// <param name="targetType">バインド先が期待するデータ型</param>
		/// <param name="parameter">コンバータに渡されるパラメータ</param>
		/// <param name="culture">コンバータで使用する文化情報</param>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// 目次コントローラの ActualWidth, ActualHeight を取ります。
			if (value != null
				&& value.GetType().Equals(typeof(Contents)))
			{
				// Only the exact Contents type matches. A subclass or any other value yields null.
				Contents controler = value as Contents;

				if (controler.ActualWidth != Double.NaN && controler.ActualHeight != Double.NaN)
				{
					// 横幅1/2の厚み部を隠す為の Thickness をセットします。
					double halfWidth = controler.ActualWidth / 2.0d;
					double halfHeight = controler.ActualHeight / 2.0d;

					// Half the width and height on each side. Example: 400x300 gives (200, 150,
					// 200, 150).
					return new Thickness(halfWidth, halfHeight, halfWidth, halfHeight);
				}
			}
			return null;
		}

		/// <summary>
		/// TargetValue から SourceValue への逆変換はサポートしません。
		/// </summary>
		/// <param name="value">バインディングターゲットの値</param>
		/// <param name="targetType">変換するバインディングソースの型</param>
		/// <param name="parameter">コンバータのパラメータ</param>
		/// <param name="culture">コンバータで使用する文化情報</param>
		/// <exception cref="System.NotSupportedException"></exception>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
