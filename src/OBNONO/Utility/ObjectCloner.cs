/*
 * Two deep-copy helpers. ObjectCloner.Clone converts an object to a requested type by recursive
 * reflection: strings, primitives and decimals go through Convert, DateTime and enums are parsed
 * from ToString, arrays, List<T> and Dictionary<K,V> are rebuilt element by element, Vector3 is
 * copied by components, and any other type is created with Activator and has its public fields
 * copied recursively. ObjectCopier.Clone instead round-trips the value through Newtonsoft.Json, so
 * it copies what that serializer writes and reads back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace OBNONO.Utility
{
    public static class ObjectCloner {
        public static T Clone<T>(object obj) {
            return (T)Cast(obj, typeof(T));
        }

        private static object Cast(object in_obj, Type type) {
            // A null source gives null, which is also why null elements stay null in rebuilt
            // collections.
            if (in_obj == null) {
                return null;
            }

            if (type == typeof(System.String) || type == typeof(string)) {
                return in_obj.ToString();
            }
            else if (type == typeof(System.Single)  || type == typeof(float)) {
                return Convert.ToSingle(in_obj);
            }
            else if (type == typeof(System.Int32)    || type == typeof(int)) {
                return Convert.ToInt32(in_obj);
            }
            else if (type == typeof(System.Char)     || type == typeof(char)) {
                return Convert.ToChar(in_obj);
            }
            else if (type == typeof(System.Boolean)  || type == typeof(bool)) {
                return Convert.ToBoolean(in_obj);
            }
            else if (type.IsPrimitive || type == typeof(System.Decimal)) {
                // Remaining primitives such as long or double, and decimal, fall back to
                // Convert.ChangeType.
                return Convert.ChangeType(in_obj, type);
            }
            else if (type == typeof(System.DateTime) || type == typeof(DateTime)) {
                return DateTime.Parse(in_obj.ToString());
            }
            else if (type.IsEnum) {
                return Enum.Parse(type, in_obj.ToString());
            }
            else if (type.IsArray) {
                // The source must implement IList; each element is converted to the target array's
                // element type.
                var list = (IList)in_obj;
                Array arr;
                arr = Array.CreateInstance(type.GetElementType(), list.Count);
                int i = 0;
                foreach(object obj in list) {
                    arr.SetValue(Cast(obj, type.GetElementType()), i++);
                }
                return arr;
            }

            // List<T>
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                IList list  = (IList)Activator.CreateInstance(type);
                foreach (object obj in in_obj as IList) {
                    // The type of the list's Item indexer is its element type T, so each element
                    // is converted to that.
                    list.Add(Cast(obj, type.GetProperty("Item").PropertyType));
                }
                return list;
            }

            // Dictionary<K, V>
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                IDictionary src  = (IDictionary)in_obj;
                Type[] keyValue = type.GetGenericArguments();
                Type vType = keyValue[1];
                var ator = src.GetEnumerator();
                while (ator.MoveNext()) {
                    // Keys are copied as they are; only values are converted to the dictionary's
                    // value type.
                    dict.Add(ator.Key, Cast(ator.Value, vType));
                }
                return dict;
            }

            else if (type == typeof(UnityEngine.Vector3))
            {
                return new UnityEngine.Vector3(((UnityEngine.Vector3)in_obj).x,
                                               ((UnityEngine.Vector3)in_obj).y,
                                               ((UnityEngine.Vector3)in_obj).z);
            }

            // Fallback for other types: Activator.CreateInstance needs a public parameterless
            // constructor or a value type. Only public fields are copied, properties are not, and
            // fields that are null in the source keep the new object's defaults.
            object target = Activator.CreateInstance(type);
            foreach (var field in type.GetFields()) {
                if (field.GetValue(in_obj) != null) {
                    field.SetValue(target, Cast(field.GetValue(in_obj), field.FieldType));
                }
            }
            return target;
        }
    }
}

public static class ObjectCopier
{
    public static T Clone<T>(T source)
    {
        // Copies only what Json.NET serializes by default, such as public fields and properties,
        // and the result's runtime type is whatever T deserializes to.
        var serialized = Newtonsoft.Json.JsonConvert.SerializeObject(source);
        return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(serialized);
    }
}
