/*
 * Loads a CSV TextAsset from Resources and returns one dictionary per data line, keyed by the
 * first line's fields. Fields are split on commas that lie outside double quotes and stripped of
 * their outer quotes. Each value is stored as an int if it parses, else as a float, else as a
 * string.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Resources 폴더의 CSV 텍스트를 읽어 한 줄당 하나의 Dictionary(헤더 이름이 키)로 돌려준다.
/// </summary>
public class CSVReader
{
    // 따옴표 안의 쉼표로는 나누지 않는다
    static string strSplit = ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)";

    public static List<Dictionary<string, object>> Read(string _strFile)
    {
        List<Dictionary<string, object>> lstData = new List<Dictionary<string, object>>();
        TextAsset textAsset = (TextAsset)Resources.Load(_strFile, typeof(TextAsset));

        // 빈 줄은 건너뛴다
        string[] arrLines = textAsset.text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (arrLines.Length == 0)
            return lstData;

        string[] arrHeader = Regex.Split(arrLines[0], strSplit);
        for (int nLine = 1; nLine < arrLines.Length; nLine++)
        {
            string[] arrValue = Regex.Split(arrLines[nLine], strSplit);
            Dictionary<string, object> dtRow = new Dictionary<string, object>();
            // Stops at the shorter of header and row, so a short row lacks the missing keys and
            // extra fields are dropped; header "id,name,hp" with row 3,"Ann" gives {id: 3, name:
            // "Ann"}.
            for (int i = 0; i < arrHeader.Length && i < arrValue.Length; i++)
            {
                // 정수, 실수, 그 밖에는 따옴표를 뗀 문자열
                string strValue = arrValue[i].Trim('"');
                object objValue = strValue;
                int nValue;
                float fValue;
                // "007" becomes int 7, while "1.5" fails the int parse and becomes 1.5f through
                // the invariant-culture float parse.
                if (int.TryParse(strValue, out nValue))
                    objValue = nValue;
                else if (float.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
                    objValue = fValue;
                // A repeated header name does not throw: the later column's value overwrites the
                // earlier one.
                dtRow[arrHeader[i].Trim('"')] = objValue;
            }
            lstData.Add(dtRow);
        }
        return lstData;
    }
}
