/*
 * Marks a member with a Type. ToString gives the type's simple Name, and GetDataType returns the
 * Type itself.
 */
using System;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    public class DataType : Attribute
    {
        private readonly Type _dataType;

        public DataType(Type dataType)
        {
            _dataType = dataType;
        }

        public override string ToString()
        {
            return _dataType.Name;
        }

        public Type GetDataType()
        {
            return _dataType;
        }
    }
}
