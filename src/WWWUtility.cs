/*
 * Static helpers for Unity's legacy WWW API. Two maps turn DBColumn and PostParam values into the
 * names the server scripts use. GenerateWebForm builds a WWWForm from a PostParam dictionary
 * through that map, and GetWWW starts a POST with it. ParseArrayResults turns a newline- and
 * comma-delimited reply into entries keyed by one chosen column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class WWWUtility
{

    private static float waitTimeForQuery = .1f;
    /// <summary>
    /// Column names as they appear in server replies; ParseArrayResults looks up its key column
    /// here.
    /// </summary>
    public static Dictionary<DBColumn, string> columnToNameMap = new Dictionary<DBColumn, string> {
        { DBColumn.username, "username" },
        { DBColumn.userID, "userID" },
        { DBColumn.question, "question" },
        { DBColumn.ID, "ID" },
        { DBColumn.icon, "icon" },
        { DBColumn.iconname, "iconname" },
        { DBColumn.iconimage, "iconimage"},
        { DBColumn.XML, "xml" },
        { DBColumn.bytes_current, "bytes_current" }, 
        { DBColumn.bytes_total, "bytes_total" }
 };
    /// <summary>
    /// Field names the server scripts read; several differ from the enum name, e.g. statDelta posts
    /// as "delta" and securityAnswer as "answer".
    /// </summary>
    public static Dictionary<PostParam, string> postParamMap = new Dictionary<PostParam, string> {
        { PostParam.username, "username" },
        { PostParam.userID, "userID" }, 
        { PostParam.statDelta, "delta" },
        { PostParam.password, "password" },
        { PostParam.bytes_current, "bytes_current" },
        { PostParam.icon, "icon" },
        { PostParam.questionID, "questionID" },
        { PostParam.securityAnswer, "answer" },
        { PostParam.XML, "xml" },
        { PostParam.adName, "adname" },
        { PostParam.wins, "wins" },
        { PostParam.losses, "losses" },
        { PostParam.ties, "ties" },
        { PostParam.accumulatedScore, "accumulatedScore" },
        { PostParam.accumulatedRounds, "accumulatedRounds" },
        { PostParam.CTDreq, "CTDreq" }
    };
             /// <summary>
             /// Returns null for a column absent from the map instead of throwing.
             /// </summary>
             public static string GetColumnString(DBColumn column)
    {
        if(!columnToNameMap.ContainsKey(column))
        {
            return null;
        }

        return columnToNameMap[column];
    }

    public static string GetPostParameterString(PostParam parameter)
    {
        if (!postParamMap.ContainsKey(parameter))
        {
            return null;
        }

        return postParamMap[parameter];
    }
    
    public static WWW GetWWW_dumbWait(Dictionary<PostParam, string> formParameters, string URL)
    {
        WWWForm webForm = GenerateWebForm(formParameters);
        WWW www = new WWW(URL, webForm);

        while(!www.isDone && string.IsNullOrEmpty(www.error)) { new WaitForSeconds(waitTimeForQuery); }

        return www;
    }

    /// <summary>
    /// Returns the request right after creation; callers yield on it to wait for completion.
    /// </summary>
    public static WWW GetWWW (Dictionary<PostParam, string> formParameters, string URL)
    {
        WWWForm webForm = GenerateWebForm(formParameters);
        return new WWW(URL, webForm);
    }
    /// <summary>
    /// Each key is renamed through postParamMap, e.g. adName becomes "adname", and its value is
    /// added as a text field.
    /// </summary>
    public static WWWForm GenerateWebForm(Dictionary<PostParam, string> fields)
    {
        WWWForm webForm = new WWWForm();
        

        foreach (PostParam parameter in fields.Keys)
        {
            string param = GetPostParameterString(parameter);
            webForm.AddField(param, fields[parameter]);
        }

        return webForm;
    }
    /// <summary>
    /// Each non-empty line is read as alternating name,value tokens. For example,
    /// "ID,7,question,Pet" with column ID becomes the entry {ID:7, question:Pet} stored under key
    /// "7". A request with an error yields an empty result. An odd token count, a line missing the
    /// key column or a repeated key value throws.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> ParseArrayResults(WWW www, DBColumn column)
    {
        Dictionary<string, Dictionary<string, string>> arrayResults = new Dictionary<string, Dictionary<string, string>>();
        if (string.IsNullOrEmpty(www.error))
        {
            // RemoveEmptyEntries drops blank lines such as the one after a trailing newline.
            string[] splitByNewLine = www.text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string unsplitEntry in splitByNewLine)
            {
                Dictionary<string, string> entry = new Dictionary<string, string>();
                string[] tokens = unsplitEntry.Split(new char[] { ',' }, StringSplitOptions.None);

                for (int i = 0; i < tokens.Length; i += 2)
                {
                    entry.Add(tokens[i], tokens[i + 1]);
                }

                arrayResults.Add(entry[GetColumnString(column)], entry);
            }
        }

        return arrayResults;
    }
}
