/*
 * Turns an object graph into a JSON-like string and reads it back with reflection over public
 * properties. Start fills a RefClass with a nested RefSubClass, serializes it, logs the text, then
 * parses that text back into the same object. SerializeToJson walks type.GetProperties and
 * recurses for non-primitive property types. DeSerializeToInstance scans the text by character
 * position, sets each named property, and recurses for values that open with a brace. Public
 * fields such as fff are never written, since the serializer only reads properties.
 */
using UnityEngine;
using System.Reflection;

/// <summary>
/// Sample data with four properties, one of them a nested object, plus the field fff, which the
/// serializer skips.
/// </summary>
public class RefClass
{
    public int aaa { get; set; }
    public int bbb { get; set; }
    public float fff;
    public float faa { get; set; }
    public RefSubClass subCls { get; set; }
}
public class RefSubClass
{
    public int subAAA { get; set; }
    public int subBBB { get; set; }
    public int subCCC { get; set; }
    public int subDDD { get; set; }
    public void KKK()
    {

    }
}
public class ReflectionTest : MonoBehaviour
{
    void Start()
    {
        RefClass refClsObj = new RefClass();
        refClsObj.aaa = 100;
        refClsObj.bbb = 200;
        refClsObj.fff = 0.5f;
        refClsObj.faa = 45234.434f;
        refClsObj.subCls = new RefSubClass();
        refClsObj.subCls.subAAA = 1111;
        refClsObj.subCls.subBBB = 222;
        refClsObj.subCls.subCCC = 3333;
        refClsObj.subCls.subDDD = 444;

        string jsonStr = SerializeToJson(typeof(RefClass), refClsObj);
        Debug.Log(jsonStr);

        // Writes the parsed values back into the same instance, so each property is overwritten
        // with the value it already holds.
        DeSerializeToInstance<RefClass>(jsonStr, refClsObj);
    }
    public string SerializeToJson(System.Type type, object dataInstance )
    {
        PropertyInfo[] propertyInfoArray = type.GetProperties();
        string jsonStr = "{";
        for (int i = 0; i < propertyInfoArray.Length; i++)
        {
            Debug.Log(propertyInfoArray[i].Name + " : " + propertyInfoArray[i].GetValue(dataInstance, null) + "   " + propertyInfoArray[i].PropertyType + "   " + propertyInfoArray[i].PropertyType.IsPrimitive);
            object value = propertyInfoArray[i].GetValue(dataInstance, null);
            // Puts a comma before every name except the first, giving {"aaa":100,"bbb":200,...
            // with no whitespace.
            jsonStr += (i > 0 ? "," : "") + "\"" + propertyInfoArray[i].Name + "\":";
            // Non-primitive types are written as nested objects, and a null value becomes the
            // literal null. Primitives are formatted with the invariant culture and lowercased, so
            // 0.5f prints as 0.5 in any locale and a bool prints as true or false.
            if (!propertyInfoArray[i].PropertyType.IsPrimitive)
            { jsonStr += value == null ? "null" : SerializeToJson(propertyInfoArray[i].PropertyType, value); }
            else
            { jsonStr += System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant(); }
        }
        return jsonStr + "}";
    }
    /// <summary>
    /// Reads the compact format that SerializeToJson writes: quoted names, no whitespace, and each
    /// value ending at a comma or closing brace at nesting depth zero.
    /// </summary>
    public void DeSerializeToInstance<T>(string jsonStr, T instance )
    {
        int index = jsonStr.IndexOf('{') + 1;
        // Each pass handles one "name":value pair. The loop ends when the character at index is
        // the closing brace instead of another opening quote.
        while (jsonStr[index] == '"')
        {
            int nameEnd = jsonStr.IndexOf('"', index + 1);
            // The quoted name must match a public property of the instance's runtime type.
            PropertyInfo propertyInfo = instance.GetType().GetProperty(jsonStr.Substring(index + 1, nameEnd - index - 1));
            // Skips the closing quote and the colon.
            int valueStart = nameEnd + 2;
            int valueEnd = valueStart;
            // Brace depth keeps commas inside a nested object from ending the value. For
            // {"subAAA":1111,...} the opening brace raises depth to 1, and the matching } lowers
            // it to 0. The scan then stops at the outer , or } that follows.
            for (int depth = 0; depth > 0 || (jsonStr[valueEnd] != ',' && jsonStr[valueEnd] != '}'); valueEnd++)
            {
                depth += jsonStr[valueEnd] == '{' ? 1 : jsonStr[valueEnd] == '}' ? -1 : 0;
            }
            string value = jsonStr.Substring(valueStart, valueEnd - valueStart);
            if (value == "null")
            { propertyInfo.SetValue(instance, null, null); }
            else if (value.StartsWith("{"))
            {
                // Reuses the nested object already present, or builds one with the type's
                // parameterless constructor.
                object subInstance = propertyInfo.GetValue(instance, null) ?? System.Activator.CreateInstance(propertyInfo.PropertyType);
                DeSerializeToInstance(value, subInstance);
                // Assigning back is needed when the nested object was newly created.
                propertyInfo.SetValue(instance, subInstance, null);
            }
            else
            { propertyInfo.SetValue(instance, System.Convert.ChangeType(value, propertyInfo.PropertyType, System.Globalization.CultureInfo.InvariantCulture), null); }
            // Steps past the comma to the next name's quote. At a closing brace the index stays
            // put, so the loop test fails.
            index = jsonStr[valueEnd] == ',' ? valueEnd + 1 : valueEnd;
        }
    }
    void Update()
    {

    }
}
