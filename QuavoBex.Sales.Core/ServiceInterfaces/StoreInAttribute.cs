/*
 * Marks a member with a Storage value, which can be read only through ToString.
 */
using System;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    public class StoreInAttribute : Attribute
    {
        private readonly Storage _storage;

        public StoreInAttribute(Storage storage)
        {
            _storage = storage;
        }

        public override string ToString()
        {
            return _storage.ToString();
        }
    }
}
