/*
 * Provides lazily created singletons and, built on them, per-enum helpers that check, parse and
 * list an enum's values. A concrete helper derives from EnumHelper with itself and its enum as
 * type arguments and reaches its single instance through Instance. Parsing succeeds only for
 * values the enum defines.
 */
using DpackCollector.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DpackCollector.Utility.Enums
{
	public abstract class SingeltonBase<TClass> where TClass : class
	{
		private static readonly Lazy<TClass> sInstance = new Lazy<TClass>(() => CreateInstanceOfTClass());

		public static TClass Instance { get { return sInstance.Value; } }

		private static TClass CreateInstanceOfTClass()
		{
			// Passing true lets Activator use a non-public constructor, such as a derived helper's
			// private one.
			return Activator.CreateInstance(typeof(TClass), true) as TClass;
		}

		protected SingeltonBase()
		{

		}
	}

	public abstract class EnumHelper<THelper, TEnum> : SingeltonBase<THelper>
		where THelper : SingeltonBase<THelper>
		where TEnum : struct, IConvertible

	{
		private string _enumToString = "";


		public EnumHelper(string enumToString)
		{
			if (!typeof(TEnum).IsEnum)
			{
				throw new ArgumentException("TEnum is not an Enum");
			}

			_enumToString = enumToString;
		}

		public bool IsValid(string value)
		{
			TEnum tmp;
			return TryParse(value, out tmp);
		}

		public bool IsValid(TEnum value)
		{
			return Validate(value);
		}

		public bool TryParse(string value, out TEnum parsed)
		{
			TEnum tmp = default(TEnum);
			parsed = tmp;
			// Enum.TryParse also accepts numeric strings, so "7" parses even with no member 7;
			// Validate then rejects any value not among the defined ones.
			if (Enum.TryParse<TEnum>(value, out tmp) && Validate(tmp))
			{
				parsed = tmp;
				return true;
			}

			return false;
		}

		public TEnum Parse(string value)
		{
			TEnum parsed;

			if (TryParse(value, out parsed))
			{
				return parsed;
			}

			// parsed holds default(TEnum) here, so the log shows that default rather than the
			// rejected input.
			LoggerHelper.Log(LogSeverity.Error, $"Parsing invalid {_enumToString}: {parsed}");
			throw new Exception($"Invalid {_enumToString} type");
		}

		public static IList<TEnum> GetValues()
		{
			Type type = typeof(TEnum);
			return Enum.GetValues(type).Cast<TEnum>().ToList();
		}

		private bool Validate(TEnum value)
		{
			var lst = EnumHelper<THelper, TEnum>.GetValues();
			return lst.Contains(value);
		}
	}
}
