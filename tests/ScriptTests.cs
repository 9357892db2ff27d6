/*
 * Creates each script on a new GameObject, lets one engine frame start it, and checks the lines it
 * printed. Output is captured by swapping Console.Out only for the length of that frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The scripts that log what they compute, started the way the engine starts them.
/// </summary>
[Collection("Engine")]
public class ScriptTests
{
    private static string[] StartAndLog<T>(out T script) where T : MonoBehaviour
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            script = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
            Player.Frame();
        }
        finally
        {
            // Restoring in finally means a script that throws cannot leave later tests writing
            // into this log.
            Console.SetOut(console);
        }
        // Empty entries are dropped, so a trailing newline adds no blank line to compare.
        return log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void JsonParseLogsItsStringAndEachPieceBetweenBraces()
    {
        string[] log = StartAndLog(out JsonParse script);
        // The first line echoes the input string, the second is a separator, and the rest are the
        // pieces in order.
        Assert.Equal(script.testString, log[0]);
        Assert.StartsWith("=====", log[1]);
        Assert.Equal(new[]
        {
            "\"people\":[",
            "\"firstName\":\"Alice\",\"lastName\":\"Example\",\"email\":\"aaaa\"",
            ",",
            "\"firstName\":\"Bob\",\"lastName\":\"Sample\",\"email\":\"bbbb\"",
            ",",
            "\"firstName\":\"Carol\",\"lastName\":\"Tester\",\"email\":\"cccc\"",
            "]"
        }, log[2..]);
    }

    [Fact]
    public void ReflectionTestLogsTheJsonOfItsRefClassWhichReadsBackIntoANewOne()
    {
        string[] log = StartAndLog(out ReflectionTest script);
        string json = "{\"aaa\":100,\"bbb\":200,\"faa\":45234.434,\"subCls\":{\"subAAA\":1111,\"subBBB\":222,\"subCCC\":3333,\"subDDD\":444}}";
        // Contains compares whole lines, so the JSON must be printed alone on its line.
        Assert.Contains(json, log);
        Assert.Contains("subAAA : 1111   System.Int32   True", log);
        RefClass read = new RefClass();
        script.DeSerializeToInstance(json, read);
        Assert.Equal(new object[] { 100, 200, 45234.434f, 1111, 222, 3333, 444 }, new object[] { read.aaa, read.bbb, read.faa, read.subCls.subAAA, read.subCls.subBBB, read.subCls.subCCC, read.subCls.subDDD });
        string emptyJson = script.SerializeToJson(typeof(RefClass), new RefClass());
        Assert.Equal("{\"aaa\":0,\"bbb\":0,\"faa\":0,\"subCls\":null}", emptyJson);
        // Reading into the already filled instance overwrites it, so subCls goes back to null and
        // aaa to zero.
        script.DeSerializeToInstance(emptyJson, read);
        Assert.Null(read.subCls);
        Assert.Equal(0, read.aaa);
    }
}
