/*
 * Helpers for local storage services that read attributes on DataName enum members through
 * reflection, to find each entry's data-type name and where it is stored. They also classify types
 * as simple values and turn stored strings back into typed values.
 */
using System.Reflection;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.Services
{
    public class BaseLocalStorageService
    {
        /// <summary>
        /// Finds the enum member's field by name and reads its DataType attributes, not inherited
        /// ones. It returns the ToString text of the first attribute and throws ArgumentException
        /// when the member has none.
        /// </summary>
        protected string GetDataTypeName(DataName dataName)
        {
            var MemberInfo = typeof(DataName).GetField(System.Enum.GetName(typeof(DataName), dataName));
            var DataTypeAttributes = MemberInfo.GetCustomAttributes(typeof(DataType), false);
            if (System.Array.ConvertAll(DataTypeAttributes, c => c.ToString()).Length == 0)
            {
                throw new System.ArgumentException("DataName." + System.Enum.GetName(typeof(DataName), dataName)
                 + " is missing a DataType attribute");
            }

            return System.Array.ConvertAll(DataTypeAttributes, c => c.ToString())[0];
        }

        /// <summary>
        /// A member without a StoreIn attribute is kept in the default place.
        /// </summary>
        protected Storage GetDataNameStorageLocation(DataName dataName)
        {
            var memberInfo = typeof(DataName).GetField(System.Enum.GetName(typeof(DataName), dataName));
            var storeIn = System.Attribute.GetCustomAttribute(memberInfo, typeof(StoreInAttribute));
            // The attribute's ToString text is parsed as a Storage member name, so Enum.Parse
            // throws if that text names no member.
            return storeIn == null ? Storage.Default : System.Enum.Parse<Storage>(storeIn.ToString());
        }

        /// <summary>
        /// Primitives, enums, string, decimal and DateTime count as simple. Nullable&lt;T&gt; is
        /// unwrapped recursively, so int? is simple while a nullable of any other struct is not.
        /// </summary>
        protected bool IsSimpleType(System.Type type)
        {
            var typeInfo = type.GetTypeInfo();
            if (typeInfo.IsGenericType
             && typeInfo.GetGenericTypeDefinition() == typeof(System.Nullable<>))
            {
                // nullable type, check if the nested type is simple.
                return IsSimpleType(typeInfo.GetGenericArguments()[0]);
            }
            return typeInfo.IsPrimitive
              || typeInfo.IsEnum
              || type.Equals(typeof(string))
              || type.Equals(typeof(decimal))
              || type.Equals(typeof(System.DateTime));
        }

        protected async Task<T> ReturnType<T>(string result)
        {
            // Null, empty or whitespace-only text gives default(T), for example 0 for int or null
            // for a reference type.
            if (string.IsNullOrWhiteSpace(result))
            {
                return default(T);
            }
            else
            {
                if (typeof(T).IsEnum)
                {
                    // Enums are stored as integer text, so "2" becomes the member whose value is
                    // 2. A member name such as "Red" makes Convert.ToInt32 throw.
                    return (T)(object)System.Convert.ToInt32(result);
                }
                return (T)System.Convert.ChangeType(result, typeof(T));
            }
        }
    }
}
