/*
 * Three ways to copy object graphs. DeepCopy walks every instance field of the object's own type
 * by reflection and recurses, creating each instance through its parameterless constructor.
 * DeepCopyByXmlSeri round-trips the object through XmlSerializer in memory. Clone and Copy build a
 * new instance and copy public instance fields, with special paths for generic lists, generic
 * dictionaries and arrays, recursing through Clone for reference values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
public class CloneHelper
{
    /// <summary>
    /// 深拷贝
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static T DeepCopy<T>(T obj)
    {
        //如果是字符串或值类型则直接返回
        if (obj is string || obj.GetType().IsValueType) return obj;
        // Arrays have no parameterless constructor: each element is copied in turn.
        if (obj is Array array)
        {
            // Array.Clone copies elements shallowly, so value elements are already correct;
            // reference elements are then replaced by deep copies, and null elements stay null.
            Array copy = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++)
                if (array.GetValue(i) != null) copy.SetValue(DeepCopy(array.GetValue(i)), i);
            return (T)(object)copy;
        }

        // Activator.CreateInstance needs a public parameterless constructor and throws
        // MissingMethodException otherwise.
        object retval = Activator.CreateInstance(obj.GetType());
        // These flags return public inherited fields, but not private fields declared in base
        // classes; those keep whatever the new instance's constructor set.
        System.Reflection.FieldInfo[] fields = obj.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        foreach (System.Reflection.FieldInfo field in fields)
        {
            // A null field stays null. A private field that cannot be made anew (a dictionary's
            // comparer or key view) keeps what the new instance's constructor gave it; a public
            // one throws to the caller.
            object value = field.GetValue(obj);
            try { if (value != null) field.SetValue(retval, DeepCopy(value)); }
            catch (MissingMethodException) when (!field.IsPublic)
            {
            }
        }
        return (T)retval;
    }
    /// <summary>
    /// 基于序列化的深拷贝
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static T DeepCopyByXmlSeri<T>(T obj)
    {
        object retval;
        using (MemoryStream ms = new MemoryStream())
        {
            // The serializer is built for the static type T, and only members XmlSerializer
            // handles survive the round trip. In this program a string[] comes back as a new array
            // holding the same text.
            XmlSerializer xml = new XmlSerializer(typeof(T));
            xml.Serialize(ms, obj);
            // Rewinds the stream so deserialization reads from the first byte written.
            ms.Seek(0, SeekOrigin.Begin);
            retval = xml.Deserialize(ms);
            ms.Close();
        }
        return (T)retval;
    }



    public static object Clone(object obj)
    {
        Type type = obj.GetType();
        // Arrays get a new array of the same element type and length; any other type needs a
        // parameterless constructor.
        object retObj = type.IsArray ? Array.CreateInstance(type.GetElementType(), ((Array)obj).Length) : Activator.CreateInstance(type);
        Copy(retObj, obj, type);
        return retObj;
    }

    public static void Copy<T>(T dst, T src)
    {
        // Uses the static type T rather than the runtime type to choose which fields to copy.
        Copy(dst, src, typeof(T));
    }

    private static void Copy(object dst, object src, Type type)
    {
        //如果类型为泛型类型
        if (type.IsGenericType)
        {
            //判断是否是列表类型
            if (type.GetInterface("IList") != null)
            {
                //列表类型，将源类型和转换为array类型
                System.Collections.IList srcList = src as System.Collections.IList;
                System.Collections.IList dstList = dst as System.Collections.IList;
                foreach (var item in srcList)
                {

                    // A null item is treated like a string, so it is added as is.
                    Type itemType = item != null ? item.GetType() : typeof(string);
                    //如果列表类型值是基础类型和string直接赋值
                    if ((itemType.IsPrimitive) || (itemType.IsValueType) || itemType == typeof(string))
                    {
                        dstList.Add(item);
                    }
                    else
                    { //否则需要开辟新的地址进行复制
                        dstList.Add(Clone(item));
                    }
                }
                return;
            }
            else if (type.GetInterface("IDictionary") != null)
            {
                //如果是字典类型
                System.Collections.IDictionary srcDict = src as System.Collections.IDictionary;
                System.Collections.IDictionary dstDict = dst as System.Collections.IDictionary;
                // Dictionary.Add throws if dst already holds an equal key. Keys that are not value
                // types or strings are cloned before being added.
                foreach (var key in srcDict.Keys)
                {
                    var val = srcDict[key];
                    Type keyType = key.GetType();
                    Type valType = val != null ? val.GetType() : typeof(string);
                    //如果字典类型的键为基本类型及值类型则直接拷贝
                    if ((keyType.IsPrimitive) || (keyType.IsValueType) || keyType == typeof(string))
                    {
                        if ((valType.IsPrimitive) || (valType.IsValueType) || valType == typeof(string))
                        {
                            dstDict.Add(key, val);
                        }
                        else
                        {   //如果是对象类型则需要开辟新的内存空间进行拷贝
                            dstDict.Add(key, Clone(val));
                        }
                    }
                    else
                    {
                        if ((valType.IsPrimitive) || (valType.IsValueType) || valType == typeof(string))
                        {
                            dstDict.Add(Clone(key), val);
                        }
                        else
                        {
                            dstDict.Add(Clone(key), Clone(val));
                        }
                    }
                }
                return;
            }
        }
        // Arrays are copied element by element.
        if (type.IsArray)
        {
            Array srcArray = src as Array;
            Array dstArray = dst as Array;
            for (int i = 0; i < srcArray.Length; i++)
            {
                var item = srcArray.GetValue(i);
                dstArray.SetValue(item == null || item is string || item.GetType().IsValueType ? item : Clone(item), i);
            }
            return;
        }
        // Non-generic collections fall through to this field copy.
        System.Reflection.FieldInfo[] fieldInfos = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fieldInfos)
        {
            //如果是静态类型，直接跳过
            if (field.IsStatic)
                continue;
            //将基础类型和结构体直接赋值复制
            if ((field.FieldType.IsPrimitive) || (field.FieldType.IsValueType) || field.FieldType == typeof(string))
            {
                // A value-type field is copied as a whole, and a string field shares the same
                // string.
                field.SetValue(dst, field.GetValue(src));
            }
            else
            {
                var temp = field.GetValue(src);
                // A null reference field in src leaves dst's field as it was.
                if (temp != null)
                    field.SetValue(dst, Clone(temp));
            }
        }
    }
}
