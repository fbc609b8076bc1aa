/*
 * Maps a bound enum value to a display string from value/name pairs declared as XAML children,
 * Items being the content property. Convert returns the first matching item's name, or null when
 * none matches; ConvertBack throws, so it suits only bindings that never write back.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace HeartyAiCalibration
{

	[ContentProperty("Items")]
	class EnumDisplayNameConverter : IValueConverter
	{
		private ObservableCollection<EnumDisplayNameItem> _items = new ObservableCollection<EnumDisplayNameItem>();

		public ObservableCollection<EnumDisplayNameItem> Items
		{
			get { return _items; }
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return _items.Where(x => x.Value.Equals(value)).Select(x => x.DisplayName).FirstOrDefault();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	class EnumDisplayNameItem
	{
		public object Value { get; set; }
		public string DisplayName { get; set; }
	}

}
