/*
 * Maps values both ways through a fixed dictionary for binding. Convert looks up the source value
 * as a key, and ConvertBack scans for the first key whose mapped value equals the target. A value
 * of the wrong type, or one with no match, yields the fallback passed to the constructor, which is
 * the type's default unless set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Vector.WinFormsMvvm.Converters
{
    internal class ValueMappingConverter<TSourceValue, TTargetValue> : IValueConverter
    {
        public ValueMappingConverter(IDictionary<TSourceValue, TTargetValue> valueMapping, TTargetValue targetFallbackValue = default(TTargetValue), TSourceValue sourceFallbackValue = default(TSourceValue))
        {
            if (valueMapping == null)
                throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueMapping));

            mValueMapping = valueMapping;
            mTargetFallbackValue = targetFallbackValue;
            mSourceFallbackValue = sourceFallbackValue;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value fails the `is` test, so it returns the target fallback even when
            // TSourceValue is a reference or nullable type.
            if (value is TSourceValue == false)
                return mTargetFallbackValue;

            TTargetValue targetValue;
            return mValueMapping.TryGetValue((TSourceValue) value, out targetValue)
                ? targetValue
                : mTargetFallbackValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TTargetValue == false)
                return mSourceFallbackValue;

            // This is a linear scan over the pairs. If several keys map to equal values, the
            // dictionary's enumeration order decides which key comes first.
            var sourceValues = from mapping in mValueMapping
                                    where object.Equals(mapping.Value, value)
                                    select mapping.Key;

            return sourceValues.Any()
                ? sourceValues.First()
                : mSourceFallbackValue;
        }

        private readonly IDictionary<TSourceValue, TTargetValue> mValueMapping;
        private readonly TTargetValue mTargetFallbackValue;
        private readonly TSourceValue mSourceFallbackValue;
    }
}
