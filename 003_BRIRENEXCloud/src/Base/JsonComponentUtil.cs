/*
 * Wraps the data contract serializers. The load methods read JSON or XML text into T, then attach
 * the given parent and call Init when the result supports those interfaces. GetJsonFrom writes an
 * object with T's contract and can strip nulls. A reflection walk builds a DataContractList that
 * maps each DataMember name to either a type name or a nested list. It uses a shared depth
 * counter, raised on entry and lowered on exit, to cap nesting.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Base
{
    public abstract class JsonComponentUtil
    {
    #region Serialization

        /// <summary>
        /// Deserializes a Json string into the specified type.
        /// Doesn't work for IXmlSerializable types like DateTime and some other types. 
        /// </summary>
        /// <remarks>
        /// Json Date fields need to be deserialized with a Converter, otherwise you'll get dates that are
        /// of DateTimeKind.Unspecified and yield the wrong value when converting toLocalTime() which will
        /// assume the time is local for Unspecified dates. 
        /// </remarks>
        /// <remarks>
        /// Uses DataContractJsonSerializer to deserialize the JSON into the given object type.
        /// </remarks>
        /// <param name="json">Json data to deserialize from. MUST include full Json including any context variables.</param>
        /// <param name="parent"></param>
        /// <returns>Instance of the given type.</returns>        
        public static T LoadFromJson<T>(string json, object? parent = null)
        {
            // The JSON is wrapped in a CloudStringStream at position 0 and read with a
            // DataContractJsonSerializer for T; text that does not match T's contract throws a
            // SerializationException.
            var ser = new DataContractJsonSerializer(typeof(T));
            var memoryStream = new CloudStringStream {StringData = json, Position = 0};
            var instance = (T)ser.ReadObject(memoryStream);

            // Parent is attached before Init runs, so Init can already walk up the parent chain; a
            // null result skips both steps.
            if (instance is ICloudComponent component) 
                component.Parent = parent;

            if(instance is ICloudInitSupport initSupport)
                initSupport.Init();

            return instance;
        }

        /// <summary>
        /// Deserializes an Xml string into the specified type.
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="parent">Optional - sets the instance with a child object so parent objects can be walked</param>
        /// <returns></returns>
        public static T LoadFromXml<T>(string xml, object? parent = null)
        {
            var ser = new DataContractSerializer(typeof(T));
            var memoryStream = new CloudStringStream {StringData = xml, Position = 0};

            var instance = (T) ser.ReadObject(memoryStream);

            // Same parent-then-Init order as LoadFromJson.
            if (instance is ICloudComponent component) 
                component.Parent = parent;

            if (instance is ICloudInitSupport support) support.Init();

            return instance;
        }


        /// <summary>
        /// Serializes the current component into a Json string
        /// </summary>
        /// <param name="anObject">Instance of the object to serialize</param>
        /// <param name="justContent">If true, null members are removed and arrays of nulls become empty</param>
        /// <returns>JSON string</returns>
        public static string GetJsonFrom<T>(object anObject, bool justContent = true)
            where T : class
        {
            var ser = new DataContractJsonSerializer(typeof(T));
            var output = new CloudStringStream();
            ser.WriteObject(output, anObject);

            // With justContent true the text passes through RemoveJsonNulls, so an empty
            // serialization comes back as null.
            return !justContent ? output.StringData : output.StringData.RemoveJsonNulls();
        }

        /// <summary>
        /// Serializes an object into a Json string with the contract of its static type, so the
        /// type argument can be left to inference.
        /// </summary>
        public static string GetJsonFrom<T>(T anObject, bool justContent = true)
            where T : class
        {
            return GetJsonFrom<T>((object)anObject, justContent);
        }
    #endregion

    #region Static DataContractListings
        public static DataContractList? GetDataContractMembersLists(Type type, int level)
    {
        // The counter starts at 0 and rises by one per nested type, so level is the maximum depth.
        // Level 1 lists only the top type's members and turns every nested complex member into a
        // null entry.
        int currentLevel = 0;
        return CreateDataEntityTypeSubMemberList(type,level, ref currentLevel);
    }
    
        static DataContractList? CreateDataEntityTypeSubMemberList(Type dataContractType, int levels,
                                                                         ref int currentLevel)
    {
        DataContractList result = new DataContractList();

        // A type whose base is generic is described by its base's first type argument instead,
        // without using up a level, unless that argument is the type itself.
        if (dataContractType.BaseType != null && dataContractType.BaseType.GetGenericArguments().Length > 0
            && dataContractType.BaseType.GetGenericArguments()[0] != dataContractType)
            return CreateDataEntityTypeSubMemberList(dataContractType.BaseType.GetGenericArguments()[0], levels, ref currentLevel);

        currentLevel++;

        // Past the depth limit the increment is undone and null is returned, which the caller
        // stores as that member's value.
        if (currentLevel > levels)
        {
            currentLevel--;
            return null;
        }

        // Non-public instance properties are included; only those carrying DataMemberAttribute are
        // listed.
        var pi = dataContractType.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

        var props = pi.Where(property => Attribute.IsDefined(property,typeof(DataMemberAttribute)))
                      .Select(property => 
                          new
                          {
                              PropertyName = property.Name,
                              PropertyType = property.PropertyType,
                              CustomAttributes =
                              property.GetCustomAttributes(typeof(DataMemberAttribute), true)
                          });
        
        foreach (var prop in props)
        {
            if (prop.PropertyType.BaseType != null &&
                prop.PropertyType.BaseType.GetGenericArguments().Length > 0)
            {
                var type = prop.PropertyType.BaseType.GetGenericArguments();
                // Property types whose base is generic, such as a class deriving from List<Item>,
                // are described by Item's members. Keys are the DataMember Name values; a member
                // without an explicit Name gives a null key, which the dictionary rejects with
                // ArgumentNullException.
                result[((DataMemberAttribute[]) prop.CustomAttributes)[0].Name] =
                    CreateDataEntityTypeSubMemberList(type[0], levels, ref currentLevel);
            }

            else if (!prop.PropertyType.IsPrimitive && prop.PropertyType != typeof (string)) 
            {
                // Any other non-primitive type recurses, including value types such as DateTime
                // and decimal, which are not primitive.
                result[((DataMemberAttribute[]) prop.CustomAttributes)[0].Name] =
                    CreateDataEntityTypeSubMemberList(prop.PropertyType, levels, ref currentLevel);
            }
            else
            {
                // Primitives and strings record the CLR type name, for example Int32 or String.
                result[((DataMemberAttribute[]) prop.CustomAttributes)[0].Name] =
                    prop.PropertyType.Name;
            }
        }
        
        // Undoing the increment lets sibling members start from the same depth.
        currentLevel--;
        return result;
    }
    #endregion
}
}
