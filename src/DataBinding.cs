/*
 * Builds bindings between objects at runtime: property-to-property value bindings, single- and
 * multi-source, click, key and file or object drop events tied to a command found on a source
 * object, and a form's open state tied to a view model. Each public overload takes either an
 * explicit object plus a property name or path string, or a lambda such as () => vm.Customer.Name.
 * The lambda is taken apart with expression trees into an owning object and a dotted path. Calls
 * then funnel into internal builders that check arguments, construct the binding object, call
 * RefreshBinding on it once and return it as IBinding.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using Vector.WinFormsMvvm.Converters;
using Vector.WinFormsMvvm.Resources;

#endregion

namespace Vector.WinFormsMvvm
{
	/// <summary>
	/// Has no instance state: every member is static, and each call builds and returns its own
	/// binding object, so two calls never share a binding.
	/// </summary>
	public class DataBinding
	{
		#region Static members

		/// <summary>
		/// A fresh object that equals nothing but itself, so code can tell it apart from null and
		/// from any real value by a reference comparison.
		/// </summary>
		public static readonly object DoNothing = new object();

		#endregion

		#region Public members

		/// <summary>
		/// String-based overload: the caller names the objects directly, so nothing is evaluated
		/// from a lambda. The path string is passed on unparsed. Empty names are not rejected here;
		/// the internal builder checks only for null and for a negative delay.
		/// </summary>
		public static IBinding BindToPropertyPathOneWay(
			object target,
			string targetPropertyName,
			object source,
			string sourcePropertyPath,
			IValueConverter valueConverter = null,
			Func<object> converterParameterGetter = null,
			int targetUpdateDelayInMilliseconds = 0)
		{
			// The string-based builder takes the delay before the mode, while the expression-based
			// builder further down takes the mode first. Keep the argument order in mind when
			// adding a mode.
			return BindingToPropertyPathInternal(
				target,
				targetPropertyName,
				source,
				sourcePropertyPath,
				valueConverter,
				converterParameterGetter,
				targetUpdateDelayInMilliseconds,
				BindingMode.OneWay);
		}

		/// <summary>
		/// Expression-based overload: targetProperty is a lambda like () =&gt; label.Text and
		/// sourcePropertyPath one like () =&gt; ViewModel.Title. Both are compiled and partly run
		/// now, so the target and source objects are the ones these expressions return at the
		/// moment of binding.
		/// </summary>
		public static IBinding BindToPropertyPathOneWay(
			Expression<Func<object>> targetProperty,
			Expression<Func<object>> sourcePropertyPath,
			IValueConverter valueConverter = null,
			Func<object> converterParameterGetter = null,
			int targetUpdateDelayInMilliseconds = 0)
		{
			return BindToPropertyPathInternal(
				targetProperty,
				sourcePropertyPath,
				valueConverter,
				converterParameterGetter,
				BindingMode.OneWay,
				targetUpdateDelayInMilliseconds);
		}

		/// <summary>
		/// Same flow as the one-way expression overload; only the BindingMode passed to the
		/// internal builder changes.
		/// </summary>
		public static IBinding BindToPropertyPathTwoWay(
			Expression<Func<object>> targetProperty,
			Expression<Func<object>> sourcePropertyPath,
			IValueConverter valueConverter = null,
			Func<object> converterParameterGetter = null,
			int targetUpdateDelayInMilliseconds = 0)
		{
			return BindToPropertyPathInternal(
				targetProperty,
				sourcePropertyPath,
				valueConverter,
				converterParameterGetter,
				BindingMode.TwoWay,
				targetUpdateDelayInMilliseconds);
		}

		public static IBinding BindToPropertyPathTwoWay(
			object target,
			string targetPropertyName,
			object source,
			string sourcePropertyPath,
			IValueConverter valueConverter = null,
			Func<object> converterParameterGetter = null,
			int targetUpdateDelayInMilliseconds = 0)
		{
			return BindingToPropertyPathInternal(
				target,
				targetPropertyName,
				source,
				sourcePropertyPath,
				valueConverter,
				converterParameterGetter,
				targetUpdateDelayInMilliseconds,
				BindingMode.TwoWay);
		}

		/// <summary>
		/// Same flow as the other expression overloads with BindingMode.OneWayToSource. What each
		/// mode does is decided inside PropertyBindingWithPath, not here.
		/// </summary>
		public static IBinding BindToPropertyPathOneWayToSource(
			Expression<Func<object>> targetProperty,
			Expression<Func<object>> sourcePropertyPath,
			IValueConverter valueConverter = null,
			Func<object> converterParameterGetter = null,
			int targetUpdateDelayInMilliseconds = 0)
		{
			return BindToPropertyPathInternal(
				targetProperty,
				sourcePropertyPath,
				valueConverter,
				converterParameterGetter,
				BindingMode.OneWayToSource,
				targetUpdateDelayInMilliseconds);
		}

		public static IBinding BindToPropertyPathOneWayToSource(
			object target,
			string targetPropertyName,
			object source,
			string sourcePropertyPath,
			IValueConverter valueConverter = null,
			Func<object> converterParameterGetter = null,
			int targetUpdateDelayInMilliseconds = 0)
		{
			return BindingToPropertyPathInternal(
				target,
				targetPropertyName,
				source,
				sourcePropertyPath,
				valueConverter,
				converterParameterGetter,
				targetUpdateDelayInMilliseconds,
				BindingMode.OneWayToSource);
		}

		/// <summary>
		/// Only the BindingMode differs from the other expression overloads. Validation, lambda
		/// extraction and the single initial RefreshBinding are identical.
		/// </summary>
		public static IBinding BindToPropertyPathOncePerSourcePathChange(
			Expression<Func<object>> targetProperty,
			Expression<Func<object>> sourcePropertyPath,
			IValueConverter valueConverter = null,
			Func<object> converterParameterGetter = null,
			int targetUpdateDelayInMilliseconds = 0)
		{
			return BindToPropertyPathInternal(
				targetProperty,
				sourcePropertyPath,
				valueConverter,
				converterParameterGetter,
				BindingMode.OncePerSourcePathChange,
				targetUpdateDelayInMilliseconds);
		}

		public static IBinding BindToPropertyPathOncePerSourcePathChange(
			object target,
			string targetPropertyName,
			object source,
			string sourcePropertyPath,
			IValueConverter valueConverter = null,
			Func<object> converterParameterGetter = null,
			int targetUpdateDelayInMilliseconds = 0)
		{
			return BindingToPropertyPathInternal(
				target,
				targetPropertyName,
				source,
				sourcePropertyPath,
				valueConverter,
				converterParameterGetter,
				targetUpdateDelayInMilliseconds,
				BindingMode.OncePerSourcePathChange);
		}

		/// <summary>
		/// Like the other expression overloads, but passes the combined mode
		/// OncePerSourcePathChangeThenOneWayToSource.
		/// </summary>
		public static IBinding BindToPropertyPathOncePerSourcePathChangeThenOneWayToSource(
			Expression<Func<object>> targetProperty,
			Expression<Func<object>> sourcePropertyPath,
			IValueConverter valueConverter = null,
			Func<object> converterParameterGetter = null,
			int targetUpdateDelayInMilliseconds = 0)
		{
			return BindToPropertyPathInternal(
				targetProperty,
				sourcePropertyPath,
				valueConverter,
				converterParameterGetter,
				BindingMode.OncePerSourcePathChangeThenOneWayToSource,
				targetUpdateDelayInMilliseconds);
		}

		public static IBinding BindToPropertyPathOncePerSourcePathChangeThenOneWayToSource(
			object target,
			string targetPropertyName,
			object source,
			string sourcePropertyPath,
			IValueConverter valueConverter = null,
			Func<object> converterParameterGetter = null,
			int targetUpdateDelayInMilliseconds = 0)
		{
			return BindingToPropertyPathInternal(
				target,
				targetPropertyName,
				source,
				sourcePropertyPath,
				valueConverter,
				converterParameterGetter,
				targetUpdateDelayInMilliseconds,
				BindingMode.OncePerSourcePathChangeThenOneWayToSource);
		}

		/// <summary>
		/// Map-based overloads wrap a dictionary in a ValueMappingConverter and then take the same
		/// route as the converter-based overloads. No converter parameter getter is passed to the
		/// binding.
		/// </summary>
		public static IBinding BindToPropertyPathOneWay<TSourceValue, TTargetValue>(
			object target,
			string targetPropertyName,
			object source,
			string sourcePropertyPath,
			IDictionary<TSourceValue, TTargetValue> valueConversionMap,
			int targetUpdateDelayInMilliseconds = 0)
		{
			// Checked here so the exception names this parameter. The Dictionary copy constructor
			// would otherwise throw its own ArgumentNullException naming its own parameter.
			if (valueConversionMap == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConversionMap));

			// The entries are copied into a new Dictionary, so adding or removing keys in the
			// caller's map after binding does not change the converter. The copy uses the default
			// comparer, not any custom comparer the caller's dictionary had. Duplicate keys cannot
			// occur because the source is already a dictionary.
			var clonedValueConversionMap = new Dictionary<TSourceValue, TTargetValue>(valueConversionMap);

			// The converter gets the copied map plus default(TTargetValue) and
			// default(TSourceValue). For an int to string map these are 0 and null.
			IValueConverter usedValueConverter =
				new ValueMappingConverter<TSourceValue, TTargetValue>(
					clonedValueConversionMap,
					default(TTargetValue),
					default(TSourceValue));

			// Goes through the public string overload rather than the internal builder, so the
			// target, source, name and delay checks run in one place.
			return BindToPropertyPathOneWay(
				target,
				targetPropertyName,
				source,
				sourcePropertyPath,
				usedValueConverter,
				null,
				targetUpdateDelayInMilliseconds);
		}

		/// <summary>
		/// Expression variant of the map overload. It skips the public expression overload and
		/// calls the internal builder directly, passing OneWay explicitly.
		/// </summary>
		public static IBinding BindToPropertyPathOneWay<TSourceValue, TTargetValue>(
			Expression<Func<object>> targetProperty,
			Expression<Func<object>> sourcePropertyPath,
			IDictionary<TSourceValue, TTargetValue> valueConversionMap,
			int targetUpdateDelayInMilliseconds = 0)
		{
			if (valueConversionMap == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConversionMap));

			var clonedValueConversionMap = new Dictionary<TSourceValue, TTargetValue>(valueConversionMap);

			IValueConverter usedValueConverter =
				new ValueMappingConverter<TSourceValue, TTargetValue>(
					clonedValueConversionMap,
					default(TTargetValue),
					default(TSourceValue));

			return BindToPropertyPathInternal(
				targetProperty,
				sourcePropertyPath,
				usedValueConverter,
				null,
				BindingMode.OneWay,
				targetUpdateDelayInMilliseconds);
		}

		/// <summary>
		/// Same map copying as the one-way version. Two-way use means the converter must convert in
		/// both directions with this one map.
		/// </summary>
		public static IBinding BindToPropertyPathTwoWay<TSourceValue, TTargetValue>(
			object target,
			string targetPropertyName,
			object source,
			string sourcePropertyPath,
			IDictionary<TSourceValue, TTargetValue> valueConversionMap,
			int targetUpdateDelayInMilliseconds = 0)
		{
			if (valueConversionMap == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConversionMap));

			var clonedValueConversionMap = new Dictionary<TSourceValue, TTargetValue>(valueConversionMap);

			IValueConverter usedValueConverter =
				new ValueMappingConverter<TSourceValue, TTargetValue>(
					clonedValueConversionMap,
					default(TTargetValue),
					default(TSourceValue));

			return BindToPropertyPathTwoWay(
				target,
				targetPropertyName,
				source,
				sourcePropertyPath,
				usedValueConverter,
				null,
				targetUpdateDelayInMilliseconds);
		}

		public static IBinding BindToPropertyPathTwoWay<TSourceValue, TTargetValue>(
			Expression<Func<object>> targetProperty,
			Expression<Func<object>> sourcePropertyPath,
			IDictionary<TSourceValue, TTargetValue> valueConversionMap,
			int targetUpdateDelayInMilliseconds = 0)
		{
			if (valueConversionMap == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConversionMap));

			var clonedValueConversionMap = new Dictionary<TSourceValue, TTargetValue>(valueConversionMap);

			IValueConverter usedValueConverter =
				new ValueMappingConverter<TSourceValue, TTargetValue>(
					clonedValueConversionMap,
					default(TTargetValue),
					default(TSourceValue));

			return BindToPropertyPathInternal(
				targetProperty,
				sourcePropertyPath,
				usedValueConverter,
				null,
				BindingMode.TwoWay,
				targetUpdateDelayInMilliseconds);
		}

		/// <summary>
		/// Map copy and converter construction match the other map overloads; only the final call
		/// selects OneWayToSource.
		/// </summary>
		public static IBinding BindToPropertyPathOneWayToSource<TSourceValue, TTargetValue>(
			object target,
			string targetPropertyName,
			object source,
			string sourcePropertyPath,
			IDictionary<TSourceValue, TTargetValue> valueConversionMap,
			int targetUpdateDelayInMilliseconds = 0)
		{
			if (valueConversionMap == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConversionMap));

			var clonedValueConversionMap = new Dictionary<TSourceValue, TTargetValue>(valueConversionMap);

			IValueConverter usedValueConverter =
				new ValueMappingConverter<TSourceValue, TTargetValue>(
					clonedValueConversionMap,
					default(TTargetValue),
					default(TSourceValue));

			return BindToPropertyPathOneWayToSource(
				target,
				targetPropertyName,
				source,
				sourcePropertyPath,
				usedValueConverter,
				null,
				targetUpdateDelayInMilliseconds);
		}

		public static IBinding BindToPropertyPathOneWayToSource<TSourceValue, TTargetValue>(
			Expression<Func<object>> targetProperty,
			Expression<Func<object>> sourcePropertyPath,
			IDictionary<TSourceValue, TTargetValue> valueConversionMap,
			int targetUpdateDelayInMilliseconds = 0)
		{
			if (valueConversionMap == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConversionMap));

			var clonedValueConversionMap = new Dictionary<TSourceValue, TTargetValue>(valueConversionMap);

			IValueConverter usedValueConverter =
				new ValueMappingConverter<TSourceValue, TTargetValue>(
					clonedValueConversionMap,
					default(TTargetValue),
					default(TSourceValue));

			return BindToPropertyPathInternal(
				targetProperty,
				sourcePropertyPath,
				usedValueConverter,
				null,
				BindingMode.OneWayToSource,
				targetUpdateDelayInMilliseconds);
		}

		/// <summary>
		/// Map overload for OncePerSourcePathChange; the flow is identical to the other
		/// string-based map overloads.
		/// </summary>
		public static IBinding BindToPropertyPathOncePerSourcePathChange<TSourceValue, TTargetValue>(
			object target,
			string targetPropertyName,
			object source,
			string sourcePropertyPath,
			IDictionary<TSourceValue, TTargetValue> valueConversionMap,
			int targetUpdateDelayInMilliseconds = 0)
		{
			if (valueConversionMap == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConversionMap));

			var clonedValueConversionMap = new Dictionary<TSourceValue, TTargetValue>(valueConversionMap);

			IValueConverter usedValueConverter =
				new ValueMappingConverter<TSourceValue, TTargetValue>(
					clonedValueConversionMap,
					default(TTargetValue),
					default(TSourceValue));

			return BindToPropertyPathOncePerSourcePathChange(
				target,
				targetPropertyName,
				source,
				sourcePropertyPath,
				usedValueConverter,
				null,
				targetUpdateDelayInMilliseconds);
		}

		public static IBinding BindToPropertyPathOncePerSourcePathChange<TSourceValue, TTargetValue>(
			Expression<Func<object>> targetProperty,
			Expression<Func<object>> sourcePropertyPath,
			IDictionary<TSourceValue, TTargetValue> valueConversionMap,
			int targetUpdateDelayInMilliseconds = 0)
		{
			if (valueConversionMap == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConversionMap));

			var clonedValueConversionMap = new Dictionary<TSourceValue, TTargetValue>(valueConversionMap);

			IValueConverter usedValueConverter =
				new ValueMappingConverter<TSourceValue, TTargetValue>(
					clonedValueConversionMap,
					default(TTargetValue),
					default(TSourceValue));

			return BindToPropertyPathInternal(
				targetProperty,
				sourcePropertyPath,
				usedValueConverter,
				null,
				BindingMode.OncePerSourcePathChange,
				targetUpdateDelayInMilliseconds);
		}

		/// <summary>
		/// Last string-based map overload; it differs from the others only in the public method it
		/// forwards to.
		/// </summary>
		public static IBinding BindToPropertyPathOncePerSourcePathChangeThenOneWayToSource<TSourceValue, TTargetValue>(
			object target,
			string targetPropertyName,
			object source,
			string sourcePropertyPath,
			IDictionary<TSourceValue, TTargetValue> valueConversionMap,
			int targetUpdateDelayInMilliseconds = 0)
		{
			if (valueConversionMap == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConversionMap));

			var clonedValueConversionMap = new Dictionary<TSourceValue, TTargetValue>(valueConversionMap);

			IValueConverter usedValueConverter =
				new ValueMappingConverter<TSourceValue, TTargetValue>(
					clonedValueConversionMap,
					default(TTargetValue),
					default(TSourceValue));

			return BindToPropertyPathOncePerSourcePathChangeThenOneWayToSource(
				target,
				targetPropertyName,
				source,
				sourcePropertyPath,
				usedValueConverter,
				null,
				targetUpdateDelayInMilliseconds);
		}

		public static IBinding BindToPropertyPathOncePerSourcePathChangeThenOneWayToSource<TSourceValue, TTargetValue>(
			Expression<Func<object>> targetProperty,
			Expression<Func<object>> sourcePropertyPath,
			IDictionary<TSourceValue, TTargetValue> valueConversionMap,
			int targetUpdateDelayInMilliseconds = 0)
		{
			if (valueConversionMap == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConversionMap));

			var clonedValueConversionMap = new Dictionary<TSourceValue, TTargetValue>(valueConversionMap);

			IValueConverter usedValueConverter =
				new ValueMappingConverter<TSourceValue, TTargetValue>(
					clonedValueConversionMap,
					default(TTargetValue),
					default(TSourceValue));

			return BindToPropertyPathInternal(
				targetProperty,
				sourcePropertyPath,
				usedValueConverter,
				null,
				BindingMode.OncePerSourcePathChangeThenOneWayToSource,
				targetUpdateDelayInMilliseconds);
		}

		#endregion

		#region Implementation members

		/// <summary>
		/// Shared builder for every string-based property binding.
		/// </summary>
		private static IBinding BindingToPropertyPathInternal(
			object target,
			string targetPropertyName,
			object source,
			string sourcePropertyPath,
			IValueConverter valueConverter,
			Func<object> converterParameterGetter,
			int targetUpdateDelayInMilliseconds,
			BindingMode bindingMode)
		{
			// Only null is rejected for the four reference arguments; an empty property name or
			// path reaches the binding constructor unchanged.
			if (target == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => target));

			if (source == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => source));

			if (targetPropertyName == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => targetPropertyName));

			if (sourcePropertyPath == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPath));

			// Zero means no delay and is the default everywhere; only negative values throw.
			if (targetUpdateDelayInMilliseconds < 0)
				throw new ArgumentOutOfRangeException(NameOfHelper.GetNameOf(() => targetUpdateDelayInMilliseconds));

			// The converter and converterParameterGetter may be null here. None of the
			// single-source overloads require a converter.
			var bindingWithPath =
				new PropertyBindingWithPath(
					target,
					targetPropertyName,
					source,
					sourcePropertyPath,
					valueConverter,
					converterParameterGetter,
					bindingMode,
					targetUpdateDelayInMilliseconds);

			// Refreshed before returning, so the caller gets a binding on which RefreshBinding has
			// already run once.
			bindingWithPath.RefreshBinding();

			return bindingWithPath;
		}

		/// <summary>
		/// Shared builder for every expression-based property binding. It resolves both lambdas to
		/// object and name pairs and then builds the same PropertyBindingWithPath as the string
		/// builder.
		/// </summary>
		private static IBinding BindToPropertyPathInternal(
			Expression<Func<object>> targetProperty,
			Expression<Func<object>> sourcePropertyPath,
			IValueConverter valueConverter,
			Func<object> converterParameterGetter,
			BindingMode bindingMode,
			int targetUpdateDelayInMilliseconds = 0)
		{
			if (targetProperty == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => targetProperty));

			if (sourcePropertyPath == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPath));

			if (targetUpdateDelayInMilliseconds < 0)
				throw new ArgumentOutOfRangeException(NameOfHelper.GetNameOf(() => targetUpdateDelayInMilliseconds));

			// The source lambda is resolved before the target lambda. An invalid or throwing
			// source expression therefore fails before any part of the target expression is run.
			Tuple<object, string> sourceAndPath = GetSourceAndPathFromSourcePathExpression(sourcePropertyPath);
			// Item1 is the object evaluated from the lambda and Item2 is a single member name.
			// Unlike the source, the target never yields a dotted path.
			Tuple<object, string> targetAndProperty = GetTargetAndPropertyFromTargetPropertyExpression(targetProperty);

			var bindingWithPath =
				new PropertyBindingWithPath(
					targetAndProperty.Item1,
					targetAndProperty.Item2,
					sourceAndPath.Item1,
					sourceAndPath.Item2,
					valueConverter,
					converterParameterGetter,
					bindingMode,
					targetUpdateDelayInMilliseconds);

			bindingWithPath.RefreshBinding();

			return bindingWithPath;
		}

		/// <summary>
		/// For () =&gt; textBox1.Text this returns the current textBox1 instance and the name
		/// "Text".
		/// </summary>
		private static Tuple<object, string> GetTargetAndPropertyFromTargetPropertyExpression(
			Expression<Func<object>> targetProperty)
		{
			MemberExpression memberExpression = GetExpressionForTargetProperty(targetProperty);
			// Expression is the part left of the member access, the owning object. For a static
			// member it is null, and GetTargetObject then fails and wraps the error.
			Expression targetObjectExpression = memberExpression.Expression;
			object target = GetTargetObject(targetObjectExpression);
			// Only the last member name is kept. For () => form.Panel.Caption the owner form.Panel
			// is evaluated here, and the binding sees only "Caption" on that evaluated panel.
			string targetPropertyName = memberExpression.Member.Name;
			return Tuple.Create(target, targetPropertyName);
		}

		/// <summary>
		/// Accepts fields as well as properties as the bound member, unlike
		/// GetExpressionForSourceProperty, which accepts properties only.
		/// </summary>
		private static MemberExpression GetExpressionForTargetProperty(Expression<Func<object>> targetProperty)
		{
			// Reference-typed members appear directly as a MemberExpression body.
			var memberExpression = targetProperty.Body as MemberExpression;
			if (memberExpression != null)
				return memberExpression;

			// A value-typed member is wrapped in a Convert node, because the lambda returns
			// object. For example, () => checkBox.Checked has the body Convert(checkBox.Checked)
			// and is unwrapped here.
			var unaryExpression = targetProperty.Body as UnaryExpression;
			if (unaryExpression != null)
			{
				if (unaryExpression.NodeType == ExpressionType.Convert ||
				    unaryExpression.NodeType == ExpressionType.ConvertChecked)
				{
					if (unaryExpression.Operand is MemberExpression)
					{
						return (MemberExpression) unaryExpression.Operand;
					}
				}
			}

			// Reached for anything else, such as a method call, a constant or a nested conversion.
			throw new ArgumentException(ExceptionTexts.InvalidTargetObjectExpression,
			                            NameOfHelper.GetNameOf(() => targetProperty));
		}

		/// <summary>
		/// Evaluates an owner expression by wrapping it in a Func&lt;object&gt; lambda, compiling
		/// it and invoking it once.
		/// </summary>
		private static object GetTargetObject(Expression expression)
		{
			try
			{
				// Expression.Lambda throws on a null body, as for a static member, and also on a
				// value-typed body that is not boxed. A struct owner therefore ends up in the
				// catch as well.
				return Expression.Lambda<Func<object>>(expression).Compile().Invoke();
			}
			catch (Exception ex)
			{
				// Every failure, including exceptions thrown while running the user's expression,
				// is reported as an ArgumentException with the original as inner exception.
				throw new ArgumentException(ExceptionTexts.CouldNotDetermineBindingTargetObject, ex);
			}
		}

		/// <summary>
		/// Multi-source binding: several sources, each given as an object and path pair, feed one
		/// target property through an IMultiValueConverter.
		/// </summary>
		public static IBinding BindToPropertyPathsOneWay(
			object target,
			string targetPropertyName,
			IEnumerable<Tuple<object, string>> sourcesAndSourcePaths,
			IMultiValueConverter valueConverter,
			Func<object> converterParameterGetter = null)
		{
			if (target == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => target));

			if (targetPropertyName == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => targetPropertyName));

			if (sourcesAndSourcePaths == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcesAndSourcePaths));

			// Unlike the single-source bindings, the converter is mandatory here, since several
			// source values must be combined into one target value.
			if (valueConverter == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConverter));

			// The sequence is passed on as given; no copy is made and it is not enumerated here.
			var bindingWithPath =
				new MultiPropertyBindingWithPath(
					target,
					targetPropertyName,
					sourcesAndSourcePaths,
					valueConverter,
					converterParameterGetter,
					BindingMode.OneWay);

			bindingWithPath.RefreshBinding();

			return bindingWithPath;
		}

		/// <summary>
		/// Two-way variant of the multi-source binding, with the same checks and a mandatory
		/// converter.
		/// </summary>
		public static IBinding BindToPropertyPathsTwoWay(
			object target,
			string targetPropertyName,
			IEnumerable<Tuple<object, string>> sourcesAndSourcePaths,
			IMultiValueConverter valueConverter,
			Func<object> converterParameterGetter = null)
		{
			if (target == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => target));

			if (targetPropertyName == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => targetPropertyName));

			if (sourcesAndSourcePaths == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcesAndSourcePaths));

			if (valueConverter == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConverter));

			var bindingWithPath =
				new MultiPropertyBindingWithPath(
					target,
					targetPropertyName,
					sourcesAndSourcePaths,
					valueConverter,
					converterParameterGetter,
					BindingMode.TwoWay);

			bindingWithPath.RefreshBinding();

			return bindingWithPath;
		}

		/// <summary>
		/// Expression version: the target lambda is resolved now and then handed to the
		/// string-based multi-source overload.
		/// </summary>
		public static IBinding BindToPropertyPathsOneWay(
			Expression<Func<object>> targetProperty,
			IEnumerable<Expression<Func<object>>> sourcesAndSourcePaths,
			IMultiValueConverter valueConverter,
			Func<object> converterParameterGetter = null)
		{
			if (targetProperty == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => targetProperty));

			if (sourcesAndSourcePaths == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcesAndSourcePaths));

			if (valueConverter == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConverter));

			Tuple<object, string> targetAndProperty = GetTargetAndPropertyFromTargetPropertyExpression(targetProperty);

			// No ToList here: the source lambdas are compiled and invoked only when, and each
			// time, the sequence is enumerated. Extraction errors therefore surface at that later
			// point, not at this call.
			IEnumerable<Tuple<object, string>> sourcesAndSourcePathsTuples =
				sourcesAndSourcePaths.Select(GetSourceAndPathFromSourcePathExpression);

			return BindToPropertyPathsOneWay(
				targetAndProperty.Item1,
				targetAndProperty.Item2,
				sourcesAndSourcePathsTuples,
				valueConverter,
				converterParameterGetter);
		}

		/// <summary>
		/// Two-way variant with expression arguments.
		/// </summary>
		public static IBinding BindToPropertyPathsTwoWay(
			Expression<Func<object>> targetProperty,
			IEnumerable<Expression<Func<object>>> sourcesAndSourcePaths,
			IMultiValueConverter valueConverter,
			Func<object> converterParameterGetter = null)
		{
			if (targetProperty == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => targetProperty));

			if (sourcesAndSourcePaths == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcesAndSourcePaths));

			if (valueConverter == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConverter));

			Tuple<object, string> targetAndProperty = GetTargetAndPropertyFromTargetPropertyExpression(targetProperty);

			// ToList evaluates every source lambda at this call, once each. A null element throws
			// ArgumentNullException from the extraction helper here.
			IEnumerable<Tuple<object, string>> sourcesAndSourcePathsTuples =
				sourcesAndSourcePaths.Select(GetSourceAndPathFromSourcePathExpression).ToList();

			return BindToPropertyPathsTwoWay(
				targetAndProperty.Item1,
				targetAndProperty.Item2,
				sourcesAndSourcePathsTuples,
				valueConverter,
				converterParameterGetter);
		}

		/// <summary>
		/// Multi-source binding with BindingMode.OneWayToSource.
		/// </summary>
		public static IBinding BindToPropertyPathsOneWayToSource(
			object target,
			string targetPropertyName,
			IEnumerable<Tuple<object, string>> sourcesAndSourcePaths,
			IMultiValueConverter valueConverter,
			Func<object> converterParameterGetter = null)
		{
			if (target == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => target));

			if (targetPropertyName == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => targetPropertyName));

			if (sourcesAndSourcePaths == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcesAndSourcePaths));

			if (valueConverter == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConverter));

			var bindingWithPath =
				new MultiPropertyBindingWithPath(
					target,
					targetPropertyName,
					sourcesAndSourcePaths,
					valueConverter,
					converterParameterGetter,
					BindingMode.OneWayToSource);

			bindingWithPath.RefreshBinding();

			return bindingWithPath;
		}

		/// <summary>
		/// Expression variant. Its source lambdas are materialized eagerly with ToList, like the
		/// two-way variant.
		/// </summary>
		public static IBinding BindToPropertyPathsOneWayToSource(
			Expression<Func<object>> targetProperty,
			IEnumerable<Expression<Func<object>>> sourcesAndSourcePaths,
			IMultiValueConverter valueConverter,
			Func<object> converterParameterGetter = null)
		{
			if (targetProperty == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => targetProperty));

			if (sourcesAndSourcePaths == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcesAndSourcePaths));

			if (valueConverter == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => valueConverter));

			Tuple<object, string> targetAndProperty = GetTargetAndPropertyFromTargetPropertyExpression(targetProperty);

			IEnumerable<Tuple<object, string>> sourcesAndSourcePathsTuples =
				sourcesAndSourcePaths.Select(GetSourceAndPathFromSourcePathExpression).ToList();

			return BindToPropertyPathsOneWayToSource(
				targetAndProperty.Item1,
				targetAndProperty.Item2,
				sourcesAndSourcePathsTuples,
				valueConverter,
				converterParameterGetter);
		}

		#endregion

		#region ClickBinding

		/// <summary>
		/// Click overloads exist in pairs for each supported item type: an explicit source plus
		/// path string, or a lambda ending in the command property.
		/// </summary>
		public static IBinding BindClickToCommand(
			ToolStripItem item,
			object source,
			string sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindClickToCommandInternal(item, source, sourcePropertyPathToCommand, commandParameterGetter);
		}

		public static IBinding BindClickToCommand(
			ToolStripItem item,
			Expression<Func<object>> sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindClickToCommandInternal(item, sourcePropertyPathToCommand, commandParameterGetter);
		}

		public static IBinding BindClickToCommand(
			DXMenuItem item,
			object source,
			string sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindClickToCommandInternal(item, source, sourcePropertyPathToCommand, commandParameterGetter);
		}

		public static IBinding BindClickToCommand(
			DXMenuItem item,
			Expression<Func<object>> sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindClickToCommandInternal(item, sourcePropertyPathToCommand, commandParameterGetter);
		}

		/// <summary>
		/// Any WinForms Control goes through the same generic "Click" path as ToolStripItem,
		/// DXMenuItem and MenuItem.
		/// </summary>
		public static IBinding BindClickToCommand(
			Control item,
			object source,
			string sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindClickToCommandInternal(item, source, sourcePropertyPathToCommand, commandParameterGetter);
		}

		public static IBinding BindClickToCommand(
			Control item,
			Expression<Func<object>> sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindClickToCommandInternal(item, sourcePropertyPathToCommand, commandParameterGetter);
		}

		public static IBinding BindClickToCommand(
			MenuItem item,
			object source,
			string sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindClickToCommandInternal(item, source, sourcePropertyPathToCommand, commandParameterGetter);
		}

		public static IBinding BindClickToCommand(
			MenuItem item,
			Expression<Func<object>> sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindClickToCommandInternal(item, sourcePropertyPathToCommand, commandParameterGetter);
		}

		/// <summary>
		/// BarButtonItem is handled separately by ItemClickBindingWithCommandPath. That binding
		/// class is not given an event name.
		/// </summary>
		public static IBinding BindClickToCommand(
			BarButtonItem item,
			object source,
			string sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindItemClickToCommandInternal(item, source, sourcePropertyPathToCommand, commandParameterGetter);
		}

		public static IBinding BindClickToCommand(
			BarButtonItem item,
			Expression<Func<object>> sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindItemClickToCommandInternal(item, sourcePropertyPathToCommand, commandParameterGetter);
		}

		/// <summary>
		/// Shared builder for items whose event is literally named "Click".
		/// </summary>
		private static IBinding BindClickToCommandInternal(
			object objWithClickEvent,
			object source,
			string sourcePropertyPathToCommand,
			Func<object> commandParameterGetter)
		{
			if (objWithClickEvent == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => objWithClickEvent));

			if (source == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => source));

			if (sourcePropertyPathToCommand == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

			// The event name is passed as the string "Click", so the binding finds the event by
			// name on whatever object it receives.
			var bindingWithPath =
				new ClickBindingWithCommandPath(
					objWithClickEvent,
					source,
					sourcePropertyPathToCommand,
					commandParameterGetter,
					"Click");

			// Refreshed once before returning, as with every other binding built in this class.
			bindingWithPath.RefreshBinding();

			return bindingWithPath;
		}

		/// <summary>
		/// The item is checked before the lambda is evaluated. A null item throws without running
		/// any part of the user's expression.
		/// </summary>
		private static IBinding BindClickToCommandInternal(
			object objWithClickEvent,
			Expression<Func<object>> sourcePropertyPathToCommand,
			Func<object> commandParameterGetter)
		{
			if (objWithClickEvent == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => objWithClickEvent));

			if (sourcePropertyPathToCommand == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

			// For () => ViewModel.SaveCommand this gives the object owning ViewModel and the path
			// "ViewModel.SaveCommand".
			Tuple<object, string> sourceAndPath = GetSourceAndPathFromSourcePathExpression(sourcePropertyPathToCommand);

			// Forwards to the string builder, which checks the item again and also checks the
			// extracted source for null.
			return BindClickToCommandInternal(
				objWithClickEvent,
				sourceAndPath.Item1,
				sourceAndPath.Item2,
				commandParameterGetter);
		}

		/// <summary>
		/// Builder for BarButtonItem clicks, with the same checks as the generic click builder.
		/// </summary>
		private static IBinding BindItemClickToCommandInternal(
			object objWithClickEvent,
			object source,
			string sourcePropertyPathToCommand,
			Func<object> commandParameterGetter)
		{
			if (objWithClickEvent == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => objWithClickEvent));

			if (source == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => source));

			if (sourcePropertyPathToCommand == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

			var bindingWithPath =
				new ItemClickBindingWithCommandPath(
					objWithClickEvent,
					source,
					sourcePropertyPathToCommand,
					commandParameterGetter);

			bindingWithPath.RefreshBinding();

			return bindingWithPath;
		}

		/// <summary>
		/// Expression variant for BarButtonItem: it extracts the source and path, then reuses the
		/// builder above.
		/// </summary>
		private static IBinding BindItemClickToCommandInternal(
			object objWithClickEvent,
			Expression<Func<object>> sourcePropertyPathToCommand,
			Func<object> commandParameterGetter)
		{
			if(objWithClickEvent == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => objWithClickEvent));

			if (sourcePropertyPathToCommand == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

			Tuple<object, string> sourceAndPath = GetSourceAndPathFromSourcePathExpression(sourcePropertyPathToCommand);

			return BindItemClickToCommandInternal(
				objWithClickEvent,
				sourceAndPath.Item1,
				sourceAndPath.Item2,
				commandParameterGetter);
		}

		#endregion

		#region KeyDownBinding

		/// <summary>
		/// The event holder is typed object, and keyData is passed through unchanged to the
		/// binding. How it is matched against the pressed key lies in
		/// KeyDownBindingWithCommandPath.
		/// </summary>
		public static IBinding BindKeyDownToCommand(
			object objectWithKeyDownEvent,
			Keys keyData,
			Expression<Func<object>> sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindKeyDownToCommandInternal(
				objectWithKeyDownEvent,
				keyData,
				sourcePropertyPathToCommand,
				commandParameterGetter);
		}

		/// <summary>
		/// String-based key-down overload; it forwards directly to the internal builder.
		/// </summary>
		public static IBinding BindKeyDownToCommand(
			object objectWithKeyDownEvent,
			Keys keyData,
			object source,
			string sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindKeyDownToCommandInternal(
				objectWithKeyDownEvent,
				keyData,
				source,
				sourcePropertyPathToCommand,
				commandParameterGetter);
		}

		#endregion

		#region KeyUpBinding

		/// <summary>
		/// Key-up counterpart of BindKeyDownToCommand, with the same two argument forms.
		/// </summary>
		public static IBinding BindKeyUpToCommand(
			object objectWithKeyUpEvent,
			Keys keyData,
			Expression<Func<object>> sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindKeyUpToCommandInternal(
				objectWithKeyUpEvent,
				keyData,
				sourcePropertyPathToCommand,
				commandParameterGetter);
		}

		public static IBinding BindKeyUpToCommand(
			object objectWithKeyUpEvent,
			Keys keyData,
			object source,
			string sourcePropertyPathToCommand,
			Func<object> commandParameterGetter = null)
		{
			return BindKeyUpToCommandInternal(
				objectWithKeyUpEvent,
				keyData,
				source,
				sourcePropertyPathToCommand,
				commandParameterGetter);
		}

		#endregion

		#region KeyDownBinding

		/// <summary>
		/// The event holder is checked first, then the lambda is resolved and the string builder is
		/// called.
		/// </summary>
		private static IBinding BindKeyDownToCommandInternal(
			object objectWithKeyDownEvent,
			Keys keyData,
			Expression<Func<object>> sourcePropertyPathToCommand,
			Func<object> commandParameterGetter)
		{
			if (objectWithKeyDownEvent == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => objectWithKeyDownEvent));

			if (sourcePropertyPathToCommand == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

			// A lambda whose body is not a property access, for example a field holding the
			// command, throws ArgumentException here.
			Tuple<object, string> sourceAndPath = GetSourceAndPathFromSourcePathExpression(sourcePropertyPathToCommand);

			return BindKeyDownToCommandInternal(
				objectWithKeyDownEvent,
				keyData,
				sourceAndPath.Item1,
				sourceAndPath.Item2,
				commandParameterGetter);
		}

		/// <summary>
		/// Final key-down builder. keyData is a value type and needs no check; zero (Keys.None) is
		/// passed on like any other value.
		/// </summary>
		private static IBinding BindKeyDownToCommandInternal(
			object objectWithKeyDownEvent,
			Keys keyData,
			object source,
			string sourcePropertyPathToCommand,
			Func<object> commandParameterGetter)
		{
			if (objectWithKeyDownEvent == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => objectWithKeyDownEvent));

			if (source == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => source));

			if (sourcePropertyPathToCommand == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

			var bindingWithPath =
				new KeyDownBindingWithCommandPath(
					objectWithKeyDownEvent,
					keyData,
					source,
					sourcePropertyPathToCommand,
					commandParameterGetter);

			bindingWithPath.RefreshBinding();

			return bindingWithPath;
		}

		#endregion

		#region KeyUpBinding

		/// <summary>
		/// Key-up mirror of the expression key-down builder.
		/// </summary>
		private static IBinding BindKeyUpToCommandInternal(
			object objectWithKeyUpEvent,
			Keys keyData,
			Expression<Func<object>> sourcePropertyPathToCommand,
			Func<object> commandParameterGetter)
		{
			if (objectWithKeyUpEvent == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => objectWithKeyUpEvent));

			if (sourcePropertyPathToCommand == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

			Tuple<object, string> sourceAndPath = GetSourceAndPathFromSourcePathExpression(sourcePropertyPathToCommand);

			return BindKeyUpToCommandInternal(
				objectWithKeyUpEvent,
				keyData,
				sourceAndPath.Item1,
				sourceAndPath.Item2,
				commandParameterGetter);
		}

		/// <summary>
		/// Final key-up builder, structured exactly like the key-down one.
		/// </summary>
		private static IBinding BindKeyUpToCommandInternal(
			object objectWithKeyUpEvent,
			Keys keyData,
			object source,
			string sourcePropertyPathToCommand,
			Func<object> commandParameterGetter)
		{
			if (objectWithKeyUpEvent == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => objectWithKeyUpEvent));

			if (source == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => source));

			if (sourcePropertyPathToCommand == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

			var bindingWithPath =
				new KeyUpBindingWithCommandPath(
					objectWithKeyUpEvent,
					keyData,
					source,
					sourcePropertyPathToCommand,
					commandParameterGetter);

			bindingWithPath.RefreshBinding();

			return bindingWithPath;
		}

		#endregion

		#region Drag&Drop

		/// <summary>
		/// A single-command file drop is expressed as a one-element definition list, so it shares
		/// the aggregation code with the multi-definition overload.
		/// </summary>
		public static IBinding BindFilesDropToCommand(
			Control dropTargetControl,
			DragDropEffects dragAndDropEffect,
			Expression<Func<object>> sourcePropertyPathToCommand)
		{
			if (dropTargetControl == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => dropTargetControl));

			if (sourcePropertyPathToCommand == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

			// The definition receives the lambda itself and resolves the source and path. These
			// are later read back as Source and SourcePropertyPathToCommand.
			var bindingDefinition =
				new DropBindingDefinition(
					dragAndDropEffect,
					DragAndDropKeyStates.Irrelevant,
					sourcePropertyPathToCommand);

			// The single-definition overloads always pass DragAndDropKeyStates.Irrelevant. A
			// specific key-state value can only be set through the list overloads, where each
			// DropBindingDefinition carries its own.
			return BindFilesDropToCommands(dropTargetControl, new[] {bindingDefinition});
		}

		public static IBinding BindFilesDropToCommand(
			Control dropTargetControl,
			DragDropEffects dragAndDropEffect,
			object source,
			string sourcePropertyPathToCommand)
		{
			if (dropTargetControl == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => dropTargetControl));

			if (source == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => source));

			if (sourcePropertyPathToCommand == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

			var bindingDefinition =
				new DropBindingDefinition(
					dragAndDropEffect,
					DragAndDropKeyStates.Irrelevant,
					source,
					sourcePropertyPathToCommand);

			return BindFilesDropToCommands(dropTargetControl, new[] {bindingDefinition});
		}

		/// <summary>
		/// Several drop definitions on one control are combined into a single AggregatedBinding.
		/// The caller gets one IBinding for all of them.
		/// </summary>
		public static IBinding BindFilesDropToCommands(Control dropTargetControl, IEnumerable<DropBindingDefinition> bindingDefinitions)
		{
			if (dropTargetControl == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => dropTargetControl));

			if (bindingDefinitions == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => bindingDefinitions));

			// The definitions are enumerated inside this call, once, so a lazy sequence is
			// evaluated here.
			AggregatedBinding aggregatedBinding =
				CreateAggregatedBindingForDropFileBindingDefinitions(dropTargetControl, bindingDefinitions);

			// Only the aggregate is refreshed here; the inner bindings are not refreshed
			// individually in this class.
			aggregatedBinding.RefreshBinding();

			return aggregatedBinding;
		}

		/// <summary>
		/// Builds one FilesDropBindingWithCommandPath per definition, all on the same control.
		/// </summary>
		private static AggregatedBinding CreateAggregatedBindingForDropFileBindingDefinitions(
			Control dropTargetControl,
			IEnumerable<DropBindingDefinition> bindingDefinitions)
		{
			// One initializer is created per control and shared by every binding in the loop, so
			// they coordinate drop effects on that control through a single object.
			var aggregatedDragAndDropEffectInitializer =
				new AggregatedDropBindingEffectInitializer(dropTargetControl);

			var bindings = new List<IBinding>();

			// An empty sequence produces an aggregate with zero bindings rather than an error. A
			// null entry fails when its properties are read.
			foreach (DropBindingDefinition bindingDefinition in bindingDefinitions)
			{
				bindings.Add(
					new FilesDropBindingWithCommandPath(
						dropTargetControl,
						bindingDefinition.DragAndDropEffects,
						bindingDefinition.KeyStates,
						bindingDefinition.Source,
						bindingDefinition.SourcePropertyPathToCommand,
						aggregatedDragAndDropEffectInitializer));
			}

			return new AggregatedBinding(bindings);
		}

		/// <summary>
		/// Object drops differ from file drops by a required converter that turns the dropped data
		/// into the command argument.
		/// </summary>
		public static IBinding BindObjectsDropToCommand(
			Control dropTargetControl,
			DragDropEffects dragAndDropEffect,
			Expression<Func<object>> sourcePropertyPathToCommand,
			IValueConverter dropObjectConverter,
			Func<object> converterParameterGetter = null)
		{
			if (dropTargetControl == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => dropTargetControl));

			if (sourcePropertyPathToCommand == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

			// The converter is required here, although the converter parameter getter may be null.
			if (dropObjectConverter == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => dropObjectConverter));

			var bindingDefinition =
				new DropBindingDefinition(
					dragAndDropEffect,
					DragAndDropKeyStates.Irrelevant,
					sourcePropertyPathToCommand);

			// Wrapped as a one-element definition list with DragAndDropKeyStates.Irrelevant,
			// exactly like the file drop overloads.
			return BindObjectsDropToCommands(
				dropTargetControl,
				new[] {bindingDefinition},
				dropObjectConverter,
				converterParameterGetter);
		}

		/// <summary>
		/// String-based single-definition object drop.
		/// </summary>
		public static IBinding BindObjectsDropToCommand(
			Control dropTargetControl,
			DragDropEffects dragAndDropEffect,
			object source,
			string sourcePropertyPathToCommand,
			IValueConverter dropObjectConverter,
			Func<object> converterParameterGetter = null)
		{
			if (dropTargetControl == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => dropTargetControl));

			if (source == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => source));

			if (sourcePropertyPathToCommand == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPathToCommand));

			if (dropObjectConverter == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => dropObjectConverter));

			var bindingDefinition =
				new DropBindingDefinition(
					dragAndDropEffect,
					DragAndDropKeyStates.Irrelevant,
					source,
					sourcePropertyPathToCommand);

			return BindObjectsDropToCommands(
				dropTargetControl,
				new[] {bindingDefinition},
				dropObjectConverter,
				converterParameterGetter);
		}

		/// <summary>
		/// Multi-definition object drop. One converter and one parameter getter serve all
		/// definitions.
		/// </summary>
		public static IBinding BindObjectsDropToCommands(
			Control dropTargetControl,
			IEnumerable<DropBindingDefinition> bindingDefinitions,
			IValueConverter dropObjectConverter,
			Func<object> converterParameterGetter = null)
		{
			if (dropTargetControl == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => dropTargetControl));

			if (bindingDefinitions == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => bindingDefinitions));

			if (dropObjectConverter == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => dropObjectConverter));

			// The aggregate is built first and refreshed once below before it is returned.
			AggregatedBinding aggregatedBinding =
				CreateAggregatedBindingForDropObjectBindingDefinitions(
					dropTargetControl,
					bindingDefinitions,
					dropObjectConverter,
					converterParameterGetter);

			aggregatedBinding.RefreshBinding();

			return aggregatedBinding;
		}

		/// <summary>
		/// Same shape as the file drop aggregation, but each binding also receives the shared
		/// converter and parameter getter.
		/// </summary>
		private static AggregatedBinding CreateAggregatedBindingForDropObjectBindingDefinitions(
			Control dropTargetControl,
			IEnumerable<DropBindingDefinition> bindingDefinitions,
			IValueConverter dropObjectConverter,
			Func<object> converterParameterGetter = null)
		{
			// Shared by all bindings created below for this control, as in the file drop case.
			var aggregatedDragAndDropEffectInitializer =
				new AggregatedDropBindingEffectInitializer(dropTargetControl);

			var bindings = new List<IBinding>();

			foreach (DropBindingDefinition bindingDefinition in bindingDefinitions)
			{
				bindings.Add(
					new ObjectsDropBindingWithCommandPath(
						dropTargetControl,
						bindingDefinition.DragAndDropEffects,
						bindingDefinition.KeyStates,
						bindingDefinition.Source,
						bindingDefinition.SourcePropertyPathToCommand,
						dropObjectConverter,
						converterParameterGetter,
						aggregatedDragAndDropEffectInitializer));
			}

			return new AggregatedBinding(bindings);
		}

		#endregion

		#region FormOpenState

		/// <summary>
		/// The view model may be reached either through a property path or through a plain field.
		/// Only the property route tracks later changes along the path.
		/// </summary>
		public static IBinding BindFormOpenStateToViewModel(
			Form form,
			Expression<Func<object>> pathToViewModel)
		{
			if (form == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => form));

			if (pathToViewModel == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => pathToViewModel));

			Tuple<object, string> sourceAndPropertyPath;

			// Source extraction accepts properties only, so a field body would be rejected. Fields
			// are handled here by reading their value once.
			if (IsFieldLambdaExpression(pathToViewModel))
			{
				// The field's value at this moment is stored. Assigning a different object to the
				// field later is not seen by the binding.
				var placeholder = new ValueHolder
				                  	{
				                  		Value = GetFieldValueFromFieldLambdaExpression(pathToViewModel)
				                  	};

				// The holder becomes the source, and the name of its Value property is the
				// one-step path. The binding then reads a property, as it does in the other
				// branch.
				sourceAndPropertyPath =
					Tuple.Create<object, string>(placeholder, NameOfHelper.GetNameOf(() => placeholder.Value));
			}
			else
			{
				// Only a field accessed directly takes the branch above. A value-typed field
				// wrapped in Convert comes here and is rejected as an invalid source expression.
				sourceAndPropertyPath = GetSourceAndPathFromSourcePathExpression(pathToViewModel);
			}

			var bindingWithPath =
				new FormOpenStateViewModelBindingWithPath(
					form,
					sourceAndPropertyPath.Item1,
					sourceAndPropertyPath.Item2);

			// The binding is refreshed once here, like every other binding built in this class.
			bindingWithPath.RefreshBinding();

			return bindingWithPath;
		}

		#endregion

		#region Path extraction helpers

		/// <summary>
		/// Splits a source lambda into the object where the property chain starts and the dotted
		/// path after it. For () =&gt; vm.Customer.Address.City, with vm a captured local, this
		/// gives the vm instance and "Customer.Address.City".
		/// </summary>
		internal static Tuple<object, string> GetSourceAndPathFromSourcePathExpression(
			Expression<Func<object>> sourcePropertyPath)
		{
			if (sourcePropertyPath == null)
				throw new ArgumentNullException(NameOfHelper.GetNameOf(() => sourcePropertyPath));

			// Rejects anything whose outermost member is not a property, after removing one
			// Convert wrapper.
			MemberExpression memberExpression = GetExpressionForSourceProperty(sourcePropertyPath);

			// Both walks stop at the first non-property link, so the path begins exactly where the
			// returned object ends.
			object source = GetSourceObject(memberExpression);
			string path = GetSourceObjectPropertyPath(memberExpression);

			return Tuple.Create(source, path);
		}

		/// <summary>
		/// Unlike the target version, fields are refused as the outermost member, because the
		/// result is used as a property path.
		/// </summary>
		private static MemberExpression GetExpressionForSourceProperty(
			Expression<Func<object>> sourcePropertyPath)
		{
			// Reference-typed properties appear as a plain MemberExpression body.
			var memberExpression = sourcePropertyPath.Body as MemberExpression;
			if (memberExpression != null && memberExpression.Member.MemberType == MemberTypes.Property)
			{
				return memberExpression;
			}

			// Value-typed properties are boxed into object, which shows up as a Convert node
			// around the property access.
			var unaryExpression = sourcePropertyPath.Body as UnaryExpression;
			if (unaryExpression != null)
			{
				if (unaryExpression.NodeType == ExpressionType.Convert ||
					unaryExpression.NodeType == ExpressionType.ConvertChecked)
				{
					if (unaryExpression.Operand is MemberExpression &&
						((MemberExpression) unaryExpression.Operand).Member.MemberType == MemberTypes.Property)
					{
						return (MemberExpression) unaryExpression.Operand;
					}
				}
			}

			// Also reached when the body is a field, a method call or a constant.
			throw new ArgumentException(ExceptionTexts.InvalidSourceObjectExpression,
										NameOfHelper.GetNameOf(() => sourcePropertyPath));
		}

		/// <summary>
		/// Climbs from the outermost property towards the root while each parent link is also a
		/// property access. It then evaluates whatever sits below the last property.
		/// </summary>
		private static object GetSourceObject(MemberExpression sourcePropertyPathExpression)
		{
			try
			{
				MemberExpression root = sourcePropertyPathExpression;
				// With () => this.ViewModel.Title the climb passes ViewModel too and stops at the
				// constant this. With a captured local vm it stops at the closure field holding
				// vm.
				while (root.Expression is MemberExpression &&
					((MemberExpression) root.Expression).Member.MemberType == MemberTypes.Property)
				{
					root = (MemberExpression) root.Expression;
				}

				// The root object is computed once, now. Changes to the root variable after
				// binding are not picked up; changes further along the path are left to the
				// binding.
				return Expression.Lambda<Func<object>>(root.Expression).Compile().Invoke();
			}
			catch (Exception ex)
			{
				// Covers a static root, where root.Expression is null, a value-typed root, and any
				// exception thrown by the expression itself.
				throw new ArgumentException(ExceptionTexts.CouldNotDetermineBindingSourceObject, ex);
			}
		}

		/// <summary>
		/// Collects property names from the outermost member inwards and then reverses them into
		/// source order.
		/// </summary>
		private static string GetSourceObjectPropertyPath(MemberExpression sourcePropertyPathExpression)
		{
			IList<string> propertyExpressionNodes = new List<string>();

			try
			{
				MemberExpression root = sourcePropertyPathExpression;
				// Stops at the first field, parameter or constant, or at null for a static member.
				// This matches where GetSourceObject stopped.
				while (root != null && root.Member.MemberType == MemberTypes.Property)
				{
					propertyExpressionNodes.Add(root.Member.Name);
					root = root.Expression as MemberExpression;
				}

				// Example: names collected as City, Address, Customer are reversed and joined into
				// "Customer.Address.City". The input is always a property, so the path has at
				// least one name.
				return String.Join(".", propertyExpressionNodes.Reverse());
			}
			catch (Exception ex)
			{
				throw new ArgumentException(ExceptionTexts.CouldNotDetermineBindingSourceObjectPath, ex);
			}
		}

		/// <summary>
		/// True only when the body itself is a field access. A Convert-wrapped field, or a
		/// property, gives false.
		/// </summary>
		private static bool IsFieldLambdaExpression(Expression<Func<object>> sourcePropertyPathOrField)
		{
			var fieldExpression = sourcePropertyPathOrField.Body as MemberExpression;
			return fieldExpression != null && fieldExpression.Member.MemberType == MemberTypes.Field;
		}

		/// <summary>
		/// Compiles the whole lambda and runs it once, returning the field's current value.
		/// </summary>
		private static object GetFieldValueFromFieldLambdaExpression(
			Expression<Func<object>> sourceFieldLambdaExpression)
		{
			return sourceFieldLambdaExpression.Compile().Invoke();
		}

		/// <summary>
		/// Resolves a source lambda to the object that directly owns the last property and that
		/// property's name. It walks the path by reflection at call time.
		/// </summary>
		internal static Tuple<object, string> GetSourceObjectAndPropertyNameFromSourcePathExpression(
			Expression<Func<object>> sourcePropertyPath)
		{
			Tuple<object, string> sourceObjAndPropPath = GetSourceAndPathFromSourcePathExpression(sourcePropertyPath);
			object sourceObj = sourceObjAndPropPath.Item1;
			string propertyPath = sourceObjAndPropPath.Item2;

			string propertyName;
			// "Customer.Address.City" splits into three parts: City becomes the property name, and
			// Customer and Address are walked below.
			string[] propertyPathParts = propertyPath.Split('.');
			if (propertyPathParts.Length > 1)
			{
				propertyName = propertyPathParts.Last();
				propertyPathParts = propertyPathParts.Take(propertyPathParts.Length - 1).ToArray();
			}
			else
			{
				// A single-segment path such as "Name" needs no walk: the owner is the source
				// object itself.
				propertyName = propertyPathParts.First();
				propertyPathParts = new string[0];
			}

			// Example: reading Customer on the source and then Address on the customer leaves
			// propertyInnerMostObj as the address object.
			object propertyInnerMostObj = sourceObj;
			foreach (string propertyPathPart in propertyPathParts)
			{
				object tempValue;
				// A missing property and a null value are treated alike: either stops the walk
				// with an exception. Exceptions thrown by a property getter are not caught here
				// and propagate unchanged.
				if (TryGetObjectPropertyValue(propertyInnerMostObj, propertyPathPart, out tempValue) && tempValue != null)
				{
					propertyInnerMostObj = tempValue;
				}
				else
				{
					throw new InvalidOperationException(
						ExceptionTexts.CouldNotResolveObjectsInPath);
				}
			}

			// The objects along the path are those current now. Later reassignment of Customer or
			// Address does not change the returned owner.
			return Tuple.Create(propertyInnerMostObj, propertyName);
		}

		/// <summary>
		/// Reads an instance property by name, public or not, declared on the object's type or any
		/// base type.
		/// </summary>
		private static bool TryGetObjectPropertyValue(object obj, string propertyName, out object propertyValue)
		{
			PropertyInfo pi = GetClosestPropertyInfo(obj, propertyName);
			if (pi != null)
			{
				// null is passed as the index arguments, so only non-indexed properties are read.
				propertyValue = pi.GetValue(obj, null);
				return true;
			}

			// The out value is cleared so callers can rely on null when the property is absent.
			propertyValue = null;
			return false;
		}

		/// <summary>
		/// Searches from the runtime type of obj up through its base types and returns the first
		/// declaration found. A redeclared property is therefore taken from the most derived type.
		/// obj must not be null, because GetType is called on it.
		/// </summary>
		internal static PropertyInfo GetClosestPropertyInfo(object obj, string propertyName)
		{
			// Walking the chain with DeclaredOnly finds private properties declared on base
			// classes, which a single GetProperty call on the derived type would not return.
			for (Type type = obj.GetType(); type != null; type = type.BaseType)
			{
				// Static properties are excluded because only Instance is requested.
				PropertyInfo propertyInfo =
					type.GetProperty(propertyName,
					                 BindingFlags.DeclaredOnly |
					                 BindingFlags.NonPublic | BindingFlags.Public |
					                 BindingFlags.Instance);
				if (propertyInfo != null)
				{
					return propertyInfo;
				}
			}
			// Reached when no type up to object declares the name; callers treat null as not
			// found.
			return null;
		}

		#endregion
	}
}
