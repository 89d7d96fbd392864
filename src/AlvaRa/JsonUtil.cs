/*
 * Converts between JSON text and object instances by reflecting over public instance properties
 * and fields, with no serialization attributes needed. Reading runs through a hand-written
 * tokenizer. NextToken peeks at the next character, or consumes a bare word such as true, and
 * ParseValue dispatches on that token. ParseObject creates the target type, looks up each key's
 * member type and hands the parsed value to AssignMemberValue, which converts it to the member's
 * type. Numbers always parse as double and arrays as ArrayList, so conversion to int, enum or List
 * happens only at assignment. Writing walks properties, then fields, emitting one key per member
 * through GetTypeValueHelper, and every parse step shares one success flag by reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;
using System.Globalization;
using System.Reflection;

namespace AlvaRa {
    /// <summary>
    /// JSON Utility that makes use of inline type inference and recursion to simplify object data within JSON.
    /// *Does not require [Serializeable] tags for classes or structs to be Serializeable.
    /// </summary>
	public static class JsonUtil {
		/// <summary>
		/// Together with whitespace, these characters end a bare word in NextWord; in "true," the
		/// comma stops the word after "true".
		/// </summary>
		private const string WORD_BREAK = "{}[],:\"";
		/// <summary>
		/// ParseNumber keeps consuming these characters, but NextToken starts a number only on a
		/// digit or '-', so '+', '.' and exponents count only after the first character; "-2.5e3"
		/// reads as -2500.
		/// </summary>
		private const string NUMBER_CHARS = "0123456789+-.eE";

		/// <summary>
		/// Token kinds reported by NextToken. Punctuation, string and number tokens are only
		/// peeked, so callers must Read the opening character themselves, while TRUE, FALSE and
		/// NULL come back with their word already consumed.
		/// </summary>
		private enum TOKEN {
			NONE,
			CURLY_OPEN,
			CURLY_CLOSE,
			SQUARED_OPEN,
			SQUARED_CLOSE,
			COLON,
			COMMA,
			STRING,
			NUMBER,
			TRUE,
			FALSE,
			NULL,
			EOF
		}

        static Dictionary<string, int> lf;

        /// <summary>
        /// * Still in testing *
        /// Deserializes JSON into an object type, even if not serializeable.
        /// </summary>
        /// <typeparam name="T">Type of object that will be deserialized based on JSON.</typeparam>
        /// <param name="jsonString">JSON data that will represent the object.</param>
        /// <param name="success">Whether or not the data was successfully parsed.</param>
        /// <returns></returns>
        public static T FromJson<T>(string jsonString, ref bool success) {
            // The parse paths only ever clear success, so callers must pass it in as true and
            // check it afterwards.
            var stringReader = new StringReader(jsonString);
            // ParseValue yields a built instance for an object, a double for a number, a string, a
            // bool or an ArrayList for an array, so T must match the kind of the JSON's top-level
            // value.
            return (T)ParseValue(stringReader, typeof(T), ref success);
		}

        /// <summary>
        /// * Still in testing *
        /// Deserializes JSON into an object type, even if not serializeable.
        /// </summary>
        /// <param name="type">Type of object that will be deserialized based on JSON.</param>
        /// <param name="jsonString">JSON data that will represent the object.</param>
        /// <param name="success">Whether or not the data was successfully parsed.</param>
        /// <returns></returns>
        public static object FromJson(Type type, string jsonString, ref bool success) {
            // Same path as the generic overload, for a type known only at run time; the caller
            // casts the result.
            var stringReader = new StringReader(jsonString);
            return ParseValue(stringReader, type, ref success);
		}

		/// <summary>
		/// With no type, nested objects cannot be constructed and ParseObject fails on them, so
		/// this overload serves scalar values and untyped array elements.
		/// </summary>
		private static object ParseValue(StringReader reader, ref bool success) {
            //Infer type from context
            return ParseValue(reader, null, ref success);
		}

        private static object ParseValue(StringReader reader, Type type, ref bool success) {
            // The string, array and object cases consume their opening character here because
            // NextToken only peeked at it; numbers stay unread so ParseNumber sees the first digit
            // or sign.
            switch (NextToken(reader)) {
                case TOKEN.STRING:
                    reader.Read();
                    return ParseString(reader, ref success);
                case TOKEN.NUMBER:
                    return ParseNumber(reader, ref success);
                case TOKEN.SQUARED_OPEN:
                    reader.Read();
                    return ParseArray(reader, type, ref success);
                case TOKEN.CURLY_OPEN:
                    reader.Read();
                    return ParseObject(reader, type, ref success);
                case TOKEN.TRUE:
                    return true;
                case TOKEN.FALSE:
                    return false;
                case TOKEN.NULL:
                    return null;
                // NONE and stray punctuation such as ']' or ':' fail the parse.
                default:
                    success = false;
                    return null;
            }
		}
		
        /// <summary>
        /// Expects the opening quote to be consumed already and reads up to the closing quote,
        /// decoding escapes; the input a\"b" gives a"b.
        /// </summary>
        public static string ParseString(StringReader reader, ref bool success) {
			StringBuilder s = new StringBuilder();
			bool parseStringComplete = false;
            while (!parseStringComplete) {
                var inValue = reader.Read();
                if (inValue == -1) {
					break;
				}
                var c = Convert.ToChar(inValue);
                if (c == '"') {
					parseStringComplete = true;
					break;
				} else if (c == '\\') {
                    inValue = reader.Read();
                    if (inValue == -1) {
						break;
					}
                    c = Convert.ToChar(inValue);
                    if (c == '"') {
						s.Append('"');
                    } else if (c == '\\') {
						s.Append('\\');
                    } else if (c == '/') {
						s.Append('/');
                    } else if (c == 'b') {
						s.Append('\b');
                    } else if (c == 'f') {
						s.Append('\f');
                    } else if (c == 'n') {
						s.Append('\n');
                    } else if (c == 'r') {
						s.Append('\r');
                    } else if (c == 't') {
						s.Append('\t');
                    } else if (c == 'u') {
                        var hex = new char[4];
						for (int i=0; i< 4; i++) {
							hex[i] = NextChar(reader);
						}
						s.Append((char) Convert.ToInt32(new string(hex), 16));
					}
				} else {
					s.Append(c);
				}
			}
			
            // Running out of input before a closing quote fails the parse and returns null.
            if (!parseStringComplete) {
				success = false;
				return null;
			}
			
			return s.ToString();
		}

		/// <summary>
		/// Collects consecutive NUMBER_CHARS and parses them with the invariant culture, so every
		/// JSON number, whole or not, arrives as a double.
		/// </summary>
		private static double ParseNumber(StringReader reader, ref bool success) {
            EatWhitespace(reader);
            StringBuilder stringBuilder = new StringBuilder();
            for (int peek = reader.Peek(); peek > -1; peek = reader.Peek()) {
                var c = Convert.ToChar(peek);
				if (NUMBER_CHARS.IndexOf(c) == -1) {
					break;
				}
                stringBuilder.Append(c);
				reader.Read();
			}

            double returnValue;
            // Like every other path this only clears success, so an earlier failure stands.
            if (!Double.TryParse(stringBuilder.ToString(), System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out returnValue)) {
                success = false;
            }
            return returnValue;
		}

        /// <summary>
        /// Builds type with its parameterless constructor and fills it key by key; ParseValue has
        /// already read the opening brace. Without a type the object cannot be built and the parse
        /// fails.
        /// </summary>
        private static object ParseObject(StringReader reader, Type type, ref bool success) {
            if (type == null) {
                success = false;
                return null;
            }
            var instance = Activator.CreateInstance(type);

            for (TOKEN nextToken = NextToken(reader); nextToken != TOKEN.NONE && nextToken != TOKEN.EOF; nextToken = NextToken(reader)) {
                if (nextToken == TOKEN.STRING) {
					reader.Read();
                    string memberName = ParseString(reader, ref success);

                    // A key not followed by a colon is skipped without a value.
                    if (NextToken(reader) == TOKEN.COLON) {
						reader.Read();

                        nextToken = NextToken(reader);
                        object memberValue;
                        // A nested object needs its member's type to be constructed, so a key with
                        // no matching member fails the whole parse here.
                        if (nextToken == TOKEN.CURLY_OPEN) {
                            var memberType = DetermineMemberObjectType(instance, memberName);
                            if (memberType == null) {
                                success = false;
                                return null;
                            }
                            memberValue = ParseValue(reader, memberType, ref success);
                        } else if (nextToken == TOKEN.SQUARED_OPEN) {
                            // For arrays the element type is looked up (List<Item> gives Item). It
                            // matters only for object elements, and a missing member passes null
                            // on.
                            memberValue = ParseValue(reader, DetermineMemberObjectType(instance, memberName), ref success);
                        } else if (nextToken == TOKEN.TRUE) {
                            memberValue = true;
                        } else if (nextToken == TOKEN.FALSE) {
                            memberValue = false;
                        } else if (nextToken == TOKEN.NULL) {
                            memberValue = null;
                        } else {
                            // Strings and numbers take the untyped path, since their JSON form
                            // alone decides their value.
                            memberValue = ParseValue(reader, ref success);
                        }

                        // Conversion to the member's declared type happens here, not while
                        // parsing.
                        AssignMemberValue(instance, memberName, memberValue, ref success);
					}
				}

				// After each member, a closing brace ends the object; any other character,
				// normally the comma, is consumed so the loop reaches the next key. For "{}" the
				// first token is already the brace, so an empty instance is returned.
				nextToken = NextToken(reader);
                if (nextToken == TOKEN.CURLY_CLOSE) {
					reader.Read();
					return instance;
                }

				reader.Read();
			}

			// Reaching a NONE token or the end of the input before the closing brace fails the
			// parse.
			success = false;
			return null;
		}

        /// <summary>
        /// Public instance properties win over fields of the same name. For an array or a type
        /// implementing IEnumerable the element type or first generic argument is returned, giving
        /// the element type for List&lt;T&gt;; other types come back as declared, and null means
        /// no member matched.
        /// </summary>
        public static Type DetermineMemberObjectType(object obj, string memberName) {
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            PropertyInfo propertyInfo = obj.GetType().GetProperty(memberName, flags);
            if (propertyInfo != null) {
                Type type = propertyInfo.PropertyType;
                if (type.GetInterface("IEnumerable") != null) {
                    return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                }
                return type;
            } else {
                FieldInfo fieldInfo = obj.GetType().GetField(memberName, flags);
                if (fieldInfo != null) {
                    Type type = fieldInfo.FieldType;
                    if (type.GetInterface("IEnumerable") != null) {
                        return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    }
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// Stores value in the public instance property or field named memberName, converting from
        /// parser output (double, string, bool, ArrayList or a built object) to the member's type.
        /// Sets success to false only when neither member exists.
        /// </summary>
        public static void AssignMemberValue(object obj, string memberName, object value, ref bool success) {
            //Get property or field (if applicable), assign value

            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;

            //Get property
            PropertyInfo propertyInfo = obj.GetType().GetProperty(memberName, flags);
            if (propertyInfo != null) {
                // Accessors may be non-public. A property missing either accessor is ignored, and
                // the field of the same name is tried instead.
                MethodInfo setter = propertyInfo.GetSetMethod(true);
                MethodInfo getter = propertyInfo.GetGetMethod(true);
                if (setter != null && getter != null) {
                    Type type = propertyInfo.PropertyType;

                    // A JSON null gives the type's default: null, zero or false. Convert.ChangeType
                    // turns the parser's double into the primitive: 3.0 becomes int 3 and 2.6
                    // becomes 3.
                    if (value == null) {
                        setter.Invoke(obj, new object[] { null });
                    } else if (type.IsPrimitive || type == typeof(string)) {
                        setter.Invoke(obj, new object[] { Convert.ChangeType(value, type) });
                    } else if (type.IsEnum) {
                        // An enum given as a string is set to underlying value 0; only a number
                        // selects by value, so 2.0 gives the member whose value is 2.
                        if (value.GetType() == typeof(string)) {
                            setter.Invoke(obj, new object[] { Enum.ToObject(type, 0) });
                        } else {
                            setter.Invoke(obj, new object[] { Enum.ToObject(type, Convert.ToInt32(value)) });
                        }
                    } else if (type == typeof(Color)) {
                        if (value is string) {//Convert Hex color string to Color type
                            setter.Invoke(obj, new object[] { StringExtensions.HexToColor(value.ToString()) });
                        } else {//Color data object (not hex)
                            setter.Invoke(obj, new object[] { Convert.ChangeType(value, type) });
                        }
                    } else if (type.IsGenericType) {
                        // Only List<T> is filled. An existing list is reused: slot i is
                        // overwritten, extra JSON items are appended and older items beyond the
                        // JSON length are removed; existing [1,2,3] with JSON [7] gives [7].
                        if (type.GetGenericTypeDefinition() == typeof(List< >)) {
                            IList _list = (IList)getter.Invoke(obj, null);
                            Type elementType = type.GetGenericArguments()[0];
                            bool setListAfterPopulation = false;
                            // A null list is created here and assigned only after it is filled; a
                            // reused list is changed in place and needs no setter call.
                            if (_list == null) {
                                setListAfterPopulation = true;
                                Type _listType = typeof(List< >).MakeGenericType(new Type[] { elementType });
                                _list = (IList)Activator.CreateInstance(_listType);
                            }

                            for (int i = 0, count = ((ArrayList)value).Count; i < count; i++) {
                                if (i < _list.Count) {
                                    if (elementType.IsEnum) {
                                        if (((ArrayList)value)[i] is string) {
                                            _list[i] = Enum.ToObject(elementType, 0);
                                        } else {
                                            _list[i] = Enum.ToObject(elementType, Convert.ToInt32(((ArrayList)value)[i]));
                                        }
                                    } else {
                                        _list[i] = Convert.ChangeType(((ArrayList)value)[i], elementType);
                                    }
                                } else {
                                    if (elementType.IsEnum) {
                                        if (((ArrayList)value)[i] is string) {
                                            _list.Add(Enum.ToObject(elementType, 0));
                                        } else {
                                            _list.Add(Enum.ToObject(elementType, Convert.ToInt32(((ArrayList)value)[i])));
                                        }
                                    } else {
                                        _list.Add(Convert.ChangeType(((ArrayList)value)[i], elementType));
                                    }
                                }
                            }
                            while (_list.Count > ((ArrayList)value).Count) {
                                _list.RemoveAt(_list.Count - 1);
                            }
                            if (setListAfterPopulation) {
                                setter.Invoke(obj, new object[] { _list });
                            }
                        }
                    } else if (type.IsArray) {
                        Array _array = Array.CreateInstance(type.GetElementType(), ((ArrayList)value).Count);
                        for (int i = 0; i < _array.Length; i++) {
                            _array.SetValue(Convert.ChangeType(((ArrayList)value)[i], type.GetElementType()), i);
                        }
                        setter.Invoke(obj, new object[] { _array });
                    } else if (type.IsClass) {
                        setter.Invoke(obj, new object[] { Convert.ChangeType(value, type) });
                    }
                    // Generic types other than List and structs other than Color arrive here
                    // without being set, yet still count as handled, so success is left unchanged.
                    return;
                }
            }

            // The field path applies the same rules as the property path for null, primitives and
            // strings, enums, Color, List<T>, arrays and other classes.
            FieldInfo fieldInfo = obj.GetType().GetField(memberName, flags);
            //Get field
            if (fieldInfo != null) {
                Type type = fieldInfo.FieldType;
                
                if (value == null) {
                    fieldInfo.SetValue(obj, null);
                } else if (type.IsPrimitive || type == typeof(string)) {
                    fieldInfo.SetValue(obj, Convert.ChangeType(value, type));
                } else if (type.IsEnum) {
                    if (value.GetType() == typeof(string)) {
                        fieldInfo.SetValue(obj, Enum.ToObject(type, 0));
                    } else {
                        fieldInfo.SetValue(obj, Enum.ToObject(type, Convert.ToInt32(value)));
                    }
                } else if (type == typeof(Color)) {
                    if (value is string) {//Convert Hex color string to Color type
                        fieldInfo.SetValue(obj, StringExtensions.HexToColor(value.ToString()));
                    } else {//Color data object (not hex)
                        fieldInfo.SetValue(obj, Convert.ChangeType(value, type));
                    }
                } else if (type.IsGenericType) {
                    if (type.GetGenericTypeDefinition() == typeof(List< >)) {
                        // As with properties, an existing list is filled in place, and a new one
                        // is stored only when the field was null.
                        IList _list = (IList)fieldInfo.GetValue(obj);
                        Type elementType = type.GetGenericArguments()[0];
                        bool setListAfterPopulation = false;
                        if (_list == null) {
                            setListAfterPopulation = true;
                            Type _listType = typeof(List< >).MakeGenericType(new Type[] { elementType });
                            _list = (IList)Activator.CreateInstance(_listType);
                        }

                        for (int i = 0, count = ((ArrayList)value).Count; i < count; i++) {
                            if (i < _list.Count) {
                                if (elementType.IsEnum) {
                                    if (((ArrayList)value)[i] is string) {
                                        _list[i] = Enum.ToObject(elementType, 0);
                                    } else {
                                        _list[i] = Enum.ToObject(elementType, Convert.ToInt32(((ArrayList)value)[i]));
                                    }
                                } else {
                                    _list[i] = Convert.ChangeType(((ArrayList)value)[i], elementType);
                                }
                            } else {
                                if (elementType.IsEnum) {
                                    if (((ArrayList)value)[i] is string) {
                                        _list.Add(Enum.ToObject(elementType, 0));
                                    } else {
                                        _list.Add(Enum.ToObject(elementType, Convert.ToInt32(((ArrayList)value)[i])));
                                    }
                                } else {
                                    _list.Add(Convert.ChangeType(((ArrayList)value)[i], elementType));
                                }
                            }
                        }
                        while (_list.Count > ((ArrayList)value).Count) {
                            _list.RemoveAt(_list.Count - 1);
                        }
                        if (setListAfterPopulation) {
                            fieldInfo.SetValue(obj, _list);
                        }
                    }
                } else if (type.IsArray) {
                    Array _array = Array.CreateInstance(type.GetElementType(), ((ArrayList)value).Count);
                    for (int i = 0; i < _array.Length; i++) {
                        _array.SetValue(Convert.ChangeType(((ArrayList)value)[i], type.GetElementType()), i);
                    }
                    fieldInfo.SetValue(obj, _array);
                } else if (type.IsClass) {
                    fieldInfo.SetValue(obj, Convert.ChangeType(value, type));
                }
                return;
            }
            //Unable to assign property or field with id memberName on obj
            success = false;
        }

        /// <summary>
        /// Reads elements after the opening bracket into an ArrayList until the closing bracket.
        /// Commas are simply skipped, so [1,,2] and [1,2] give the same result. Object elements are
        /// built as arrayObjectType; all other elements are parsed untyped.
        /// </summary>
        private static ArrayList ParseArray(StringReader reader, Type arrayObjectType, ref bool success) {
            ArrayList returnValues = new ArrayList();
			
			bool parseArrayComplete = false;
			while (!parseArrayComplete) {
                TOKEN token = NextToken(reader);
                switch (token) {
                    // An unrecognised word or the end of the input ends the array with null and
                    // fails the parse.
                    case TOKEN.NONE:
                    case TOKEN.EOF:
                        success = false;
                        return null;
                    // NextToken has already consumed these words, so the token alone gives the
                    // element.
                    case TOKEN.TRUE:
                    case TOKEN.FALSE:
                    case TOKEN.NULL:
                        returnValues.Add(token == TOKEN.NULL ? null : (object)(token == TOKEN.TRUE));
                        continue;
                    case TOKEN.COMMA:
                        reader.Read();
                        continue;
                    case TOKEN.SQUARED_CLOSE:
                        parseArrayComplete = true;
                        reader.Read();
                        continue;
                    default:
                        object element;
                        if (NextToken(reader) == TOKEN.CURLY_OPEN) {
                            element = ParseValue(reader, arrayObjectType, ref success);
                            // When a nested object fails, the reader is advanced to the bracket
                            // that closes this array, counting nested square brackets, before the
                            // parse fails.
                            if (element == null) {
                                //Error in nested object, scan away.
                                var levels = 1;
                                var terminationFound = false;
                                while (!terminationFound) {
                                    reader.Read();//Begin reading
                                    token = NextToken(reader);
                                    if (token == TOKEN.SQUARED_OPEN) {
                                        levels++;
                                    } else if (token == TOKEN.SQUARED_CLOSE) {
                                        levels--;
                                        if (levels == 0) {
                                            terminationFound = true;
                                        }
                                    } else if (token == TOKEN.EOF) {
                                        terminationFound = true;
                                    }
                                }
                                success = false;
                                return null;
                            }
                        } else {
                            element = ParseValue(reader, ref success);
                        }
                        // Untyped elements keep their parsed form (numbers stay double);
                        // AssignMemberValue converts them element by element.
                        returnValues.Add(element);
                        break;
                }
			}
            return returnValues;
		}

        /// <summary>
        /// Peeks before each read, so the first non-whitespace character stays unread for the
        /// caller.
        /// </summary>
        private static void EatWhitespace(StringReader reader) {
            while (reader.Peek() > -1 && Char.IsWhiteSpace(PeekChar(reader))) {
                int read = reader.Read();
                if (read == -1) {
					break;
				}
			}
		}

        private static char PeekChar(StringReader reader) {
            return Convert.ToChar(reader.Peek());
		}

        private static char NextChar(StringReader reader) {
            return Convert.ToChar(reader.Read());
		}

        private static bool IsWordBreak(char c) {
            return (Char.IsWhiteSpace(c) || WORD_BREAK.IndexOf(c) != -1);
		}

        /// <summary>
        /// Consumes characters up to, but not including, whitespace or a WORD_BREAK character; from
        /// "null}" it takes "null" and leaves the brace.
        /// </summary>
        private static string NextWord(StringReader reader) {
            StringBuilder stringBuilder = new StringBuilder();

            while (!IsWordBreak(PeekChar(reader))) {
                stringBuilder.Append(NextChar(reader));
                if (reader.Peek() == -1) {
                    break;
                }
            }

			return stringBuilder.ToString();
		}

        /// <summary>
        /// Classifies the next token after skipping whitespace. Punctuation, strings and numbers
        /// are only peeked, but anything else is read as a whole word, which is consumed whether or
        /// not it turns out to be true, false or null.
        /// </summary>
        private static TOKEN NextToken(StringReader reader) {
            EatWhitespace(reader);

            if (reader.Peek() == -1) {
                return TOKEN.EOF;
            }

            switch (PeekChar(reader)) {
                case '{':
                    return TOKEN.CURLY_OPEN;
                case '}':
                    return TOKEN.CURLY_CLOSE;
                case '[':
                    return TOKEN.SQUARED_OPEN;
                case ']':
                    return TOKEN.SQUARED_CLOSE;
                case ',':
                    return TOKEN.COMMA;
                case '"':
                    return TOKEN.STRING;
                case ':':
                    return TOKEN.COLON;
                // Only a digit or '-' starts a number, as JSON allows no leading '+' or '.'.
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                case '-':
                    return TOKEN.NUMBER;
			}

            switch (NextWord(reader)) {
                case "false":
                    return TOKEN.FALSE;
                case "true":
                    return TOKEN.TRUE;
                case "null":
                    return TOKEN.NULL;
			}

            // Any other word, such as an unquoted name, yields NONE after being consumed.
            return TOKEN.NONE;
        }

        /// <summary>
        /// * Still in testing *
        /// Serializes a class to a JSON data string, works for serializeable or not.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ToJson(object obj) {
            // Writes only public instance members, properties before fields, as one flat object
            // per call; nested class values recurse through GetTypeValueHelper.
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            // An object with int a = 1 and string b = "x" gives {"a":1,"b":"x"}.
            string jsonString = "{";
            // Stays empty until the first member is written and then holds ",", so no comma
            // precedes the first key; members GetTypeValueHelper rejects leave it unchanged.
            string leadComma = string.Empty;
            Type objType = obj.GetType();
			//Loop through properties
            PropertyInfo[] objProperties = objType.GetProperties(flags);
            for (int i = 0, maxi = objProperties.Length; i < maxi; i++) {
                string propertyJsonString;//Must have a value implemented to be used
                if (GetTypeValueHelper(objProperties[i].PropertyType, objProperties[i].Name, objProperties[i].GetValue(obj, null), leadComma, out propertyJsonString)) {
                    jsonString += propertyJsonString;
                    leadComma = ",";
                }
            }
			//Loop through fields
            FieldInfo[] objFields = objType.GetFields(flags);
            for (int i = 0, maxi = objFields.Length; i < maxi; i++) {
                string fieldJsonString;//Must have a value implemented to be used
                if (GetTypeValueHelper(objFields[i].FieldType, objFields[i].Name, objFields[i].GetValue(obj), leadComma, out fieldJsonString)) {
                    jsonString += fieldJsonString;
                    leadComma = ",";
                }
            }


            jsonString += "}";
            return jsonString;
        }


        /// <summary>
        /// Formats one "name":value pair prefixed by leadComma and returns true. For a type it
        /// cannot write, such as a struct other than Color, it returns false so the caller skips
        /// that member.
        /// </summary>
        private static bool GetTypeValueHelper(Type type, string name, object val, string leadComma, out string jsonString) {
            jsonString = string.Empty;

            if (type.IsPrimitive) {
                if (val.GetType().IsPrimitive) {
                    if (val is bool) {//Set to lower case, since true or false.
                        jsonString += string.Format("{0}\"{1}\":{2}", leadComma, name, Convert.ToString(val).ToLower());
                    } else {
                        // Other primitives use their invariant string form, such as 42 or 1.5.
                        jsonString += string.Format(CultureInfo.InvariantCulture, "{0}\"{1}\":{2}", leadComma, name, val);
                    }
                } else {
                    jsonString += string.Format("{0}\"{1}\":{2}", leadComma, name, Convert.ToString(val).ToLower());
                }
            } else if (type == typeof(string)) {
                // String values are wrapped in quotes, with the characters ParseString decodes
                // escaped.
                jsonString += string.Format("{0}\"{1}\":\"{2}\"", leadComma, name, EscapeString((string)val));
            } else if (type.IsEnum) {
                // Enums are written as their underlying number, which AssignMemberValue reads back
                // by value; names are not kept.
                jsonString += string.Format("{0}\"{1}\":{2}", leadComma, name, Convert.ToInt32(val));
            } else if (type == typeof(Color)) {
                // Colours go through Color32, so each channel is stored in the 0–255 range, and
                // become a quoted hex string that AssignMemberValue turns back through HexToColor.
                jsonString += string.Format("{0}\"{1}\":\"{2}\"", leadComma, name, Utilities.ColorToHex((Color)val));
            } else if (val == null) {
                // A null array, list or class member is written as null.
                jsonString += string.Format("{0}\"{1}\":null", leadComma, name);
            } else if (type.IsArray) {
                jsonString += string.Format("{0}\"{1}\":[", leadComma, name);
                var leadArrayComma = string.Empty;
                // Each array element is written through GetArrayValueJson, preceded by a comma
                // except the first.
                foreach (object arrayObj in (IEnumerable)val) {
                    jsonString += string.Format("{0}{1}", leadArrayComma, GetArrayValueJson(arrayObj));
                    leadArrayComma = ",";
                }
                jsonString += "]";
            } else if (type.GetInterface("IEnumerable") != null) {
                jsonString += string.Format("{0}\"{1}\":[", leadComma, name);
                var leadArrayComma = string.Empty;
                foreach (object item in (IEnumerable)val) {
                    jsonString += string.Format("{0}{1}", leadArrayComma, GetArrayValueJson(item));
                    leadArrayComma = ",";
                }
                jsonString += "]";
            } else if (type.IsClass) {
                jsonString += string.Format("{0}\"{1}\":", leadComma, name);
                jsonString += ToJson(val);
            } else {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Formats one array element without a key: primitives as they are, strings quoted, enums
        /// as numbers and classes as nested objects through ToJson.
        /// </summary>
        private static string GetArrayValueJson(object obj) {
            string arrayJsonString = string.Empty;
            Type type = obj.GetType();
            if (type.IsPrimitive) {
                if (obj is bool) {
                    arrayJsonString += Convert.ToString(obj).ToLower();
                } else {
                    arrayJsonString += Convert.ToString(obj, CultureInfo.InvariantCulture);
                }
            } else if (type == typeof(string)) {
                arrayJsonString += string.Format("\"{0}\"", EscapeString((string)obj));
            } else if (type.IsEnum) {
                arrayJsonString += Convert.ToInt32(obj);
            } else if (type.IsArray) {
            } else if (type.GetInterface("IDictionary") != null) {
                // A dictionary becomes one object with a key for each entry.
                var leadEntryComma = string.Empty;
                foreach (DictionaryEntry d in (IDictionary)obj) {
                    arrayJsonString += string.Format("{0}\"{1}\":{2}", leadEntryComma, Convert.ToString(d.Key), GetArrayValueJson(d.Value));
                    leadEntryComma = ",";
                }
                arrayJsonString = "{" + arrayJsonString + "}";
            } else if (type.GetInterface("IEnumerable") != null) {
            } else if (type.IsClass) {
                arrayJsonString += ToJson(obj);
            }
            return arrayJsonString;
        }

        /// <summary>
        /// Escapes what ParseString decodes: a quote or backslash gets a backslash, and a control
        /// character such as a newline becomes a \u escape. A null string is written empty.
        /// </summary>
        private static string EscapeString(string value) {
            StringBuilder s = new StringBuilder();
            foreach (char c in value ?? string.Empty) {
                if (c == '"' || c == '\\') {
                    s.Append('\\').Append(c);
                } else if (c < ' ') {
                    s.AppendFormat("\\u{0:x4}", (int)c);
                } else {
                    s.Append(c);
                }
            }
            return s.ToString();
        }
    }
}
