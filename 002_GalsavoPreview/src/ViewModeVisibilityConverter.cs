using System;
using System.Windows;
using System.Windows.Data;

namespace Galsavo.Preview
{
	/// <summary>
	/// ビューモード変更に伴いVisibilityを変更するコンバータです。
	/// </summary>
	public class ViewModeVisibilityConverter : IValueConverter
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
			Visibility vis = Visibility.Collapsed;
			// Visible only when both value and parameter are ViewMode and have the same name.
			// Anything else, including null or a plain string parameter, collapses the element.
			if (value != null && value is ViewMode
				&& parameter != null && parameter is ViewMode
				&& value.ToString() == parameter.ToString())
			{
				vis = Visibility.Visible;
			}

			return vis;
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
			// One-way only. A two-way binding throws here.
			throw new NotSupportedException();
		}
	}
}
