/*
 * Logs a hard-coded JSON sample when the component starts, then cuts it into the runs of text
 * between curly braces with a regular expression and logs each non-empty run. A private helper
 * strips double quotes from a string and splits it on commas. JsonNode holds a parent name, a
 * value and an array flag.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class JsonParse : MonoBehaviour {
    public string testString = "{\"people\":[" +
                               "{\"firstName\":\"Alice\",\"lastName\":\"Example\",\"email\":\"aaaa\"}," +
                               "{\"firstName\":\"Bob\",\"lastName\":\"Sample\",\"email\":\"bbbb\"}," +
                               "{\"firstName\":\"Carol\",\"lastName\":\"Tester\",\"email\":\"cccc\"}" +
                               "]}";
	
    void Start()
    {
		Debug.Log( testString );
		
        // Matches any run of characters other than braces, and at each brace the pattern can match
        // zero characters, so the collection also holds empty matches.
        string pattern = "[^{}]*";
        
        Debug.Log("============================================================================");
        MatchCollection mactches = Regex.Matches(testString, pattern);
        foreach (Match match in mactches) {
            // Skips the empty matches. For the sample, the logged runs are "people":[, then each
            // person's three fields, with a lone comma between people and a final ].
            if (match.Value != string.Empty) {
                Debug.Log(match.Value);
            }
            else {
                if (match.Value.IndexOf("[") > -1) {
					continue;
                }
                if (match.Value.IndexOf(string.Empty) > -1) {
                }
            }
        }
    }
    private Dictionary<string, JsonNode> ParseJsonString(string jsonStr)
    {
        int startIndex = -1;
        do 
        {
            
        } while (startIndex < jsonStr.Length);

        return null;
    }
    private string[] ParseNode(string jsonStr)
    {
        string[] resultNodeArray = new string[0];
        // Quotes are removed before the split, so "a":"1","b":"2" becomes the two pieces a:1 and
        // b:2. A comma inside a value splits it as well.
        jsonStr = jsonStr.Replace("\"", string.Empty );
        resultNodeArray = jsonStr.Split(',');
        return resultNodeArray;
    }
    void Update()
    {

    }
}
/// <summary>
/// Plain data holder for one entry: the name of its parent, its value as text, and whether it is an
/// array.
/// </summary>
public class JsonNode
{
    public string Parent;
    public string Value;
    public bool IsArray;
}
