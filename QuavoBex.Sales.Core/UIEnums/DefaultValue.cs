/*
 * Attribute that keeps one string given at construction and returns it from ToString.
 */
using System;

namespace QuavoBex.Sales.Core.UIEnums {
	public class DefaultValue : Attribute {
		readonly string _defaultValue;

		public DefaultValue (string defaultValue) {
			_defaultValue = defaultValue;
		}

		public override string ToString () {
			return _defaultValue.ToString();
		}
	}
}
