using UnityEngine;
using System.Reflection;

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

        DeSerializeToInstance<RefClass>(jsonStr, refClsObj);
    }
    public string SerializeToJson(System.Type type, object dataInstance )
    {
        PropertyInfo[] propertyInfoArray = type.GetProperties();
        for (int i = 0; i < propertyInfoArray.Length; i++)
        {
            Debug.Log(propertyInfoArray[i].Name + " : " + propertyInfoArray[i].GetValue(dataInstance, null) + "   " + propertyInfoArray[i].PropertyType + "   " + propertyInfoArray[i].PropertyType.IsPrimitive);
            if (!propertyInfoArray[i].PropertyType.IsPrimitive)
            { SerializeToJson(propertyInfoArray[i].PropertyType, propertyInfoArray[i].GetValue(dataInstance, null)); }
        }
        return string.Empty;
    }
    public void DeSerializeToInstance<T>(string jsonStr, T instance )
    {

    }
    void Update()
    {

    }
}
