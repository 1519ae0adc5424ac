/*
 * Copies the public read-write properties of plain objects into an XML tree and back by
 * reflection. ConvertData walks each property not marked XmlIgnore, wraps it in a
 * PropertyXElementData and gives it to the first entry of PatternsOfToXElement whose Match accepts
 * it. That entry's ToXElement or ToObject does the work and calls back into ConvertData for nested
 * objects and item lists. Each property maps to a child element of the owner named after the
 * property, and list items become child elements named from the XmlArrayItem attribute or the
 * element type. PropertyXElementData caches the wrapper element and sequence it finds, so one
 * instance serves one property of one object during one pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ConMasDesigner.Domain.Helpers
{


    public static class XElementMapper
    {
        /// <summary>
        /// Holds one property, the object that owns it and the owner's XML element, and derives
        /// from them the element names, types and nodes that the patterns need.
        /// </summary>
        public class PropertyXElementData
        {
            private Type _dataType;

            public PropertyInfo PropertyInfo { get; set; }

            public object Object { get; set; }

            public XElement XElement { get; set; }
            public string XmlPropName
            {
                get
                {
                    return CommonHelperMethods.FirstCharToLower(PropertyInfo.Name);
                }
            }

            public Type DataType
            {
                get
                {
                    // Unwraps Nullable, so an int? property reports int and takes the same pattern
                    // as a plain int. The result is cached after the first read.
                    return _dataType ?? (this._dataType = Nullable.GetUnderlyingType(PropertyInfo.PropertyType) ?? PropertyInfo.PropertyType);

                }
            }

            private Type _type
            {
                get
                {
                    return PropertyInfo.PropertyType;
                }
            }

            public bool IsNullable
            {
                get
                {
                    return _type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(Nullable<>);
                }
            }

            public object GetValue()
            {
                return PropertyInfo.GetValue(Object);
            }

            public void SetValue(object value)
            {
                PropertyInfo.SetValue(Object, value);
            }

            /// <summary>
            /// Gives the first generic argument or the array element type, e.g. int for
            /// List&lt;int&gt; and Foo for Foo[]. Gives null for every other type.
            /// </summary>
            public Type ElementType
            {
                get
                {
                    if (CommonHelperMethods.IsGenericEnumerable(DataType))
                        return DataType.GenericTypeArguments.FirstOrDefault();

                    if (DataType.IsArray)
                        return DataType.GetElementType();

                    return null;
                }
            }

            /// <summary>
            /// Used for properties that are neither arrays nor generic enumerables, so Sequence
            /// then yields nothing.
            /// </summary>
            public static IEnumerable EmptyArray = new object[0];

            public IEnumerable _sequence;
            /// <summary>
            /// Reads the property once and caches the result. A null value of a generic enumerable
            /// is not cached, so it is read again on the next access.
            /// </summary>
            public IEnumerable Sequence
            {
                get
                {
                    return (this._sequence = _sequence ??
                    (CommonHelperMethods.IsGenericEnumerable(DataType) ?
                          (GetValue() as IEnumerable) :
                          DataType.IsArray ? (Array)GetValue() :
                          EmptyArray));
                }
            }

            public XmlArrayItemAttribute XmlArrayItemAtt
            {
                get
                {
                    return PropertyInfo.GetCustomAttributes().FirstOrDefault(att => att is XmlArrayItemAttribute) as XmlArrayItemAttribute;
                }
            }

            public string XmlArrayItemName
            {
                get
                {
                    return XmlArrayItemAtt == null ? null : XmlArrayItemAtt.ElementName;
                }
            }

            /// <summary>
            /// The XmlArrayItem name wins. Otherwise the element type name is used, which needs
            /// ElementType to be non-null.
            /// </summary>
            public string ChildItemName
            {
                get
                {
                    return XmlArrayItemName ?? CommonHelperMethods.FirstCharToLower(ElementType.Name);
                }
            }

            /// <summary>
            /// With an XmlElement attribute, items sit directly under the owner element. Otherwise
            /// they sit inside the property's own wrapper, and the result is null while that
            /// wrapper does not exist.
            /// </summary>
            public IEnumerable<XElement> ChildXElements
            {
                get
                {
                    if (HasXmlElementAtt)
                        return this.XElement.Elements(this.ChildItemName);
                    else
                        return this.TargetElement?.Elements(this.ChildItemName);
                }
            }

            public XmlElementAttribute XmlElementAtt
            {
                get
                {
                    return PropertyInfo.GetCustomAttributes().FirstOrDefault(att => att is XmlElementAttribute) as XmlElementAttribute;
                }
            }

            public bool HasXmlElementAtt { get { return XmlElementAtt != null; } }

            /// <summary>
            /// Children of the owner element named after this property, normally zero or one
            /// wrapper.
            /// </summary>
            public IEnumerable<XElement> XElementChildren
            {
                get
                {
                    return XElement.Elements(XmlPropName);
                }
            }

            /// <summary>
            /// Used when writing. Reuses the first existing wrapper so repeated writes update it in
            /// place, and otherwise creates and appends one, so the owner never gets a second
            /// wrapper for the same property.
            /// </summary>
            public XElement GetOrCreateTargetElement()
            {
                if (this._targetElement == null)
                {
                    if (this.XElementChildren.Count() == 0)
                    {
                        this._targetElement = new XElement(this.XmlPropName);
                        this.XElement.Add(this._targetElement);
                    }
                    else
                    {
                        this._targetElement = this.XElementChildren.First();
                    }
                }

                return this._targetElement;

            }

            private XElement _targetElement;

            /// <summary>
            /// Used when reading. Finds the wrapper without creating it and returns null when it is
            /// absent, so reading leaves the XML unchanged. It shares its cache with
            /// GetOrCreateTargetElement.
            /// </summary>
            public XElement TargetElement
            {
                get
                {
                    if (_targetElement == null)
                    {
                        var children = XElementChildren;
                        if (children.Count() == 0)
                            return null;
                        this._targetElement = children.First();
                    }
                    return this._targetElement;
                }
            }
        }

        /// <summary>
        /// One way to map a kind of property: Match decides whether it applies, and the two actions
        /// convert in each direction.
        /// </summary>
        public class ObjectXMLConversionPattern
        {
            public Func<PropertyXElementData, bool> Match { get; set; }

            public Action<PropertyXElementData> ToXElement { get; set; }

            public Action<PropertyXElementData> ToObject { get; set; }
        }

        /// <summary>
        /// Order matters because ConvertData stops at the first match. Byte arrays are caught
        /// before the general sequence patterns, so they are always stored as one Base64 string.
        /// The last entry matches everything and must stay last. The lambdas read the MethodInfo
        /// fields declared below only when they run, which is after all static fields are
        /// initialised.
        /// </summary>
        public static List<ObjectXMLConversionPattern> PatternsOfToXElement = new List<ObjectXMLConversionPattern>
        {
            //プリミティブ型
            new ObjectXMLConversionPattern
            {
                Match = info => CommonHelperMethods.IsPrimitiveType(info.DataType),
                ToXElement = info =>
                {
                    // Writes the value as text into the wrapper. On reading, empty text is
                    // skipped, so the property keeps its current value.
                    info.GetOrCreateTargetElement().Value = CommonHelperMethods.ToString(info.GetValue());
                },
                ToObject = info => SetValue(CommonHelperMethods.ToString(info.TargetElement?.Value), info)
            },

            //byte配列
             new ObjectXMLConversionPattern
            {
                Match = info =>info.DataType.IsArray && info.ElementType == typeof(byte),
                ToXElement = info =>
                {
                     // A null array writes nothing and leaves any existing wrapper as it was.
                     Array datas = (Array)info.GetValue();
                     if (datas == null)
                         return;
                     var base64Str = CommonHelperMethods.BinToBase64((byte[])datas);
                     info.GetOrCreateTargetElement().Value = base64Str;
                },
                ToObject = info =>
                {
                    // A missing wrapper is read as an empty string before decoding.
                    byte[] datas = CommonHelperMethods.BinFromBase64(info.TargetElement != null ? info.TargetElement.Value : string.Empty);
                    info.SetValue(datas);
                }
            },
            //プリミティブ型の配列または、IEnumerable<プリミティブ型>
             new ObjectXMLConversionPattern
            {
                 Match = info => CommonHelperMethods.IsPrimitiveType(info.ElementType),
                 ToXElement = info =>
                {
                  // Setting Value below replaces all content of the matched element with text, so
                  // List<int> {1, 2, 3} ends up as one element whose text is 1,2,3.
                  if(info.XElementChildren.Count() == 0)
                    info.GetOrCreateTargetElement().Add(new XElement(info.XmlPropName));
                  info.XElementChildren.First().Value = info.Sequence == null ? string.Empty : string.Join(",", info.Sequence.Cast<object>().Select(element=> CommonHelperMethods.ToString(element)));
                 },
                 ToObject = info => InvokeConcreteMethod(info, SetPrimitiveValuesMethodInfo, info.ElementType)
            },
            //カスタムクラスの配列またはIEnumerable<カスタムクラス>
              new ObjectXMLConversionPattern
            {
                 Match = info => (info.DataType.IsArray || CommonHelperMethods.IsGenericEnumerable(info.DataType)),
                 ToXElement = info =>
                {
                    // An empty sequence keeps the wrapper but removes its items. A non-empty one
                    // rebuilds the item elements.
                    if(info.Sequence != null && info.Sequence.Cast<object>().Any())
                        ToXElements(info);
                    else if (info.HasXmlElementAtt)
                        info.ChildXElements.Remove();
                    else
                        info.TargetElement?.RemoveNodes();
                },
                 ToObject = info => InvokeConcreteMethod( info, SetObjectValuesMethodInfo, info.ElementType)
              },
            //enum
            new ObjectXMLConversionPattern
            {
                Match =info =>  info.DataType.IsEnum ,
                ToXElement = info =>
                {
                    var value = info.GetValue();
                    // Stores the numeric value, so a member whose underlying value is 2 is written
                    // as 2. A null nullable enum writes empty text, which RestoreEnumValue skips
                    // when reading.
                    info.GetOrCreateTargetElement().Value = (info.IsNullable && value == null) ? string.Empty : System.Convert.ToInt32(value).ToString();
                },
                ToObject = info => RestoreEnumValue(info)
            },
             //カスタムクラス
            new ObjectXMLConversionPattern
            {
                Match =info =>  true,
                ToXElement = info =>
                {
                    // A null value removes the wrapper. Otherwise the nested object is written
                    // recursively into its wrapper.
                    var value = info.GetValue();
                    if (value == null)
                        info.TargetElement?.Remove();
                    else
                        ToXElement(value, info.GetOrCreateTargetElement());
                },
                ToObject = info => InvokeConcreteMethod( info, SetObjectValueMethodInfo, info.DataType)
            },
        };

        /// <summary>
        /// These fields hold open generic method definitions found by name, and
        /// InvokeConcreteMethod closes them over a type known only at run time. MakeGenericMethod
        /// throws ArgumentException when that type breaks the class and new() constraints, such as
        /// a struct or a class without a parameterless constructor.
        /// </summary>
        public static MethodInfo SetObjectValueMethodInfo = CommonHelperMethods.GetMethodInfo(typeof(XElementMapper), nameof(SetObjectValue));


        public static MethodInfo SetObjectValuesMethodInfo = CommonHelperMethods.GetMethodInfo(typeof(XElementMapper), nameof(SetObjectValues));

        public static MethodInfo SetPrimitiveValuesMethodInfo = CommonHelperMethods.GetMethodInfo(typeof(XElementMapper), nameof(SetPrimitiveValues));



        public static void ToXElement<T>(this T obj, XElement xelement) where T : class, new()
        {
            ConvertData(obj, xelement, ConversionDirection.ToXElement);
        }

        public static void ToObject<T>(this T obj, XElement xelement) where T : class, new()
        {
            ConvertData(obj, xelement, ConversionDirection.ToObject);
        }
        public enum ConversionDirection
        {
            ToXElement,
            ToObject
        }

        
        /// <summary>
        /// Uses the run-time type of obj, not T, so a call with T as object still maps the real
        /// object's properties. A null obj does nothing.
        /// </summary>
        public static void ConvertData<T>(T obj, System.Xml.Linq.XElement xelement, ConversionDirection direction) where T:class , new()
        {
            if (obj == null)
                return;

            Type type = obj.GetType();
            if(xelement == null && direction == ConversionDirection.ToXElement)
                xelement = new System.Xml.Linq.XElement(CommonHelperMethods.FirstCharToLower(type.Name));

            //プロパティのループ
            foreach(var propInfo in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(prop => prop.CanRead && prop.CanWrite && !HasXmlIgnoreAttribute(prop)))
            {
                PropertyXElementData info = new PropertyXElementData
                {
                    PropertyInfo = propInfo,
                    Object = obj,
                    XElement = xelement
                };
                // The first match wins. The break after the switch stops later patterns from
                // handling the same property.
                foreach(var pattern in PatternsOfToXElement)
                {
                    if (pattern.Match(info))
                    {
                        switch (direction)
                        {
                            case ConversionDirection.ToXElement:
                                pattern.ToXElement(info);
                                break;
                            case ConversionDirection.ToObject:
                                pattern.ToObject(info);
                                break;
                        }
                        break;
                    }
                }

            }
        }
       
        public static bool HasXmlIgnoreAttribute(PropertyInfo info)
        {
            return info.GetCustomAttributes().FirstOrDefault(att => att is XmlIgnoreAttribute) != null;
        }

        /// <summary>
        /// Empty or missing text leaves the property unchanged. Otherwise the text is turned into
        /// the enum by the helper closed over DataType.
        /// </summary>
        private static void RestoreEnumValue(PropertyXElementData info)
        {
            string value = info.TargetElement?.Value;

            if (string.IsNullOrEmpty(value))
                return;

            var converted = CommonHelperMethods.EnumFromIntStringMethodInfo.MakeGenericMethod(info.DataType).Invoke(null, new object[] { value });
            info.SetValue(converted);

        }

        /// <summary>
        /// Assigns the new object to the property before filling it. When there is no wrapper
        /// element, the property is left untouched.
        /// </summary>
        public static void SetObjectValue<T>(PropertyXElementData info) where T : class, new()
        {
            if (info.DataType != typeof(T) || info.TargetElement == null)
                return;

            T newObj = new T();
            info.SetValue(newObj);
            XElementMapper.ToObject(newObj, info.TargetElement);
        }

        public static void InvokeConcreteMethod(PropertyXElementData info, MethodInfo methodInfo, Type type)
        {
            methodInfo.MakeGenericMethod(type).Invoke(null, new object[] { info });
        }

        /// <summary>
        /// Builds a new T from each item element, then assigns a List&lt;T&gt; to generic
        /// enumerable properties or a T[] to arrays. A missing wrapper leaves the property
        /// unchanged, while a wrapper without items assigns an empty collection.
        /// </summary>
        public static void SetObjectValues<T>(PropertyXElementData info) where T : class, new()
        {
            var children = info.ChildXElements;
            if (children == null) return;

            List<T> values = new List<T>();
            foreach (var element in children)
            {
                var newObj = new T();
                XElementMapper.ToObject(newObj, element);
                values.Add(newObj);
            }

            if (CommonHelperMethods.IsGenericEnumerable(info.DataType))
                info.SetValue(values);
            else if (info.DataType.IsArray)
                info.SetValue(values.ToArray());
        }

        public static void SetPrimitiveValues<T>(PropertyXElementData info)
        {

            // Reads only the first element named after the property and splits its text on commas,
            // so the text 4,5 becomes the items 4 and 5. Empty text leaves the property unchanged.
            var targetValue = info.XElementChildren.FirstOrDefault()?.Value;

            if (string.IsNullOrEmpty(targetValue))
                return;

            string[] splitValues = targetValue.Split(',');

            var converted = GetValues<T>(info, splitValues);

            if (CommonHelperMethods.IsGenericEnumerable(info.DataType))
                info.SetValue(converted.ToList());
            else if (info.DataType.IsArray)
                info.SetValue(converted.ToArray());
        }

        /// <summary>
        /// Handles string, int, short, long, byte, float and double elements. Any other element
        /// type, or one that differs from T, gives null. Each as cast succeeds only when the
        /// converter's result type equals T.
        /// </summary>
        private static IEnumerable<T> GetValues<T>(PropertyXElementData info, string[] splitValues)
        {
            IEnumerable<T> values = null;
            var targetType = info.ElementType;
            if (targetType != typeof(T))
                return null;

            if (targetType == typeof(string))
                values = splitValues as IEnumerable<T>;
            else if (targetType == typeof(int))
                values = splitValues.Select(strValue => CommonHelperMethods.ConvertToInt(strValue)) as IEnumerable<T>;
            else if (targetType == typeof(short))
                values = splitValues.Select(strValue => CommonHelperMethods.ConvertToShort(strValue)) as IEnumerable<T>;
            else if (targetType == typeof(long))
                values = splitValues.Select(strValue => CommonHelperMethods.ConvertToLong(strValue)) as IEnumerable<T>;
            else if (targetType == typeof(byte))
                values = splitValues.Select(strValue => CommonHelperMethods.ConvertToByte(strValue)) as IEnumerable<T>;
            else if (targetType == typeof(float))
                values = splitValues.Select(strValue => CommonHelperMethods.ConvertToFloat(strValue)) as IEnumerable<T>;
            else if (targetType == typeof(double))
                values = splitValues.Select(strValue => CommonHelperMethods.ConvertToDouble(strValue)) as IEnumerable<T>;

            return values;
        }


        /// <summary>
        /// Assigns only the listed types. A property of any other type that reaches this method is
        /// left unchanged, as is any property whose text is empty.
        /// </summary>
        private static void SetValue(string stringValue, PropertyXElementData info)
        {
            if (string.IsNullOrEmpty(stringValue))
                return;


            var pi = info.PropertyInfo;
            Type targetType = info.DataType;

            var obj = info.Object;

            if (targetType == typeof(string))
                info.SetValue(stringValue);
            else if (targetType == typeof(int))
                info.SetValue(CommonHelperMethods.ConvertToInt(stringValue));
            else if (targetType == typeof(short))
                info.SetValue(CommonHelperMethods.ConvertToShort(stringValue));
            else if (targetType == typeof(long))
                info.SetValue(CommonHelperMethods.ConvertToLong(stringValue));
            else if (targetType == typeof(byte))
                info.SetValue(CommonHelperMethods.ConvertToByte(stringValue));
            else if (targetType == typeof(float))
                info.SetValue(CommonHelperMethods.ConvertToFloat(stringValue));
            else if (targetType == typeof(double))
                info.SetValue(CommonHelperMethods.ConvertToDouble(stringValue));

        }

        /// <summary>
        /// Makes sure at least one item element exists to act as the template. It is placed under
        /// the owner or under the wrapper by the same rule ChildXElements uses.
        /// </summary>
        private static void ToXElements(PropertyXElementData info)
        {
            string itemName = info.ChildItemName;

            var children = info.ChildXElements;

            if (children == null || children.Count() == 0)
            {
                XElement item = new XElement(itemName);
                if (info.HasXmlElementAtt)
                {
                    info.XElement.Add(item);
                    children = info.XElement.Elements(itemName);
                }
                else
                {
                    info.GetOrCreateTargetElement().Add(item);
                    children = info.GetOrCreateTargetElement().Elements(itemName);
                }
            }


            ToXElements(info.Sequence, children);
        }

        /// <summary>
        /// Clones the first item element for each object, so attributes and content it already held
        /// are copied into every new item. Each object is mapped onto its clone, all clones are
        /// inserted after the template, and all old item elements are then removed. Children must not be
        /// empty, which the caller ensures.
        /// </summary>
        private static void ToXElements(System.Collections.IEnumerable ienumable, IEnumerable<XElement> children)
        {
            XElement targetElement = children.First();
            IEnumerable<XElement> oldElements = children.ToList();

            List<XElement> xelements = new List<XElement>();


            foreach (object objElement in ienumable)
            {
                // This call closes T over object, which ConvertData handles by using the run-time
                // type.
                XElement newElement = new XElement(targetElement);
                XElementMapper.ToXElement(objElement, newElement);
                xelements.Add(newElement);
            }
            targetElement.AddAfterSelf(xelements);
            oldElements.Remove();

        }

    }
}
