/*
 * Static extension helpers for loosely typed Hashtable data, string lists and UI Text. The
 * Hashtable getters share isKeyNull, so a missing key, a null value, or a value whose text is
 * "null" or empty all give the same default (0, empty string or null). SortHashTable re-keys
 * nested records by a zero-padded numeric field, so for non-negative values GetSortKeys returns
 * them in that field's order. SetText fits a string into a Text's rectangle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public static class ExtensionMethods
{
    /// <summary>
    /// Returns the value under key cast to Hashtable, or null when the table is null or lacks the
    /// key; a value of another type throws InvalidCastException.
    /// </summary>
    public static Hashtable GetHashtable(this Hashtable hashtable, object key)
    {
        if (hashtable != null && hashtable.Contains(key))
        {
            return (Hashtable)hashtable[key];
        }
        else
        {
            return null;
        }
    }
    public static int GetHashtableValue(this Hashtable hashtable, object key)
    {
        if (hashtable.isKeyNull(key))
        {
            return 0;
        }
        // Convert.ToInt32 accepts numbers and numeric strings, e.g. "12" gives 12; text such as
        // "abc" throws FormatException.
        return System.Convert.ToInt32(hashtable[key]);
    }
    public static string GetHashtableStringValue(this Hashtable hashtable, object key)
    {
        if (hashtable.isKeyNull(key))
        {
            return string.Empty;
        }
        return hashtable[key].ToString();        
    }
    public static ArrayList GetHashtableArray(this Hashtable hashtable, object key)
    {
        if (hashtable.isKeyNull(key))
        {
            return null;
        }
        return hashtable[key] as ArrayList;
    }

    /// <summary>
    /// Returns true, meaning no usable value, when the table is null, the key is missing, the value
    /// is null, or its ToString is "null" or empty; a value of 0 still counts as present.
    /// </summary>
    public static bool isKeyNull(this Hashtable hashtable, object key)
    {
        if (hashtable != null && hashtable.Contains(key) && hashtable[key] != null && hashtable[key].ToString()!="null" && hashtable[key].ToString()!=string.Empty)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 深拷贝hashtable
    /// </summary>
    /// <param name="hashtable"></param>
    /// <returns></returns>
    public static Hashtable CopyHashtable(this Hashtable hashtable)
    {
        if (hashtable == null)
        {
            return null;
        }
        Hashtable newHashtable = new Hashtable();
        foreach (object key in hashtable.Keys)
        {
            // Only ArrayList values get a new list; nested Hashtables and list elements are still
            // shared with the source, so this copy is one level deep. A null value is copied as null.
            if (hashtable[key] != null && hashtable[key].GetType()==typeof(ArrayList))
            {
                ArrayList newArray = new ArrayList((ArrayList)hashtable[key]);
                newHashtable.Add(key,newArray);
            }
            else
            {
                newHashtable.Add(key, hashtable[key]);
            }            
        }       
        return newHashtable;
    }

    /// <summary>
    /// 插入hashtable到第一位
    /// </summary>
    /// <param name="hashtable"></param>
    /// <param name="value"></param>
    public static void InsertFirst(this Hashtable hashtable, object value)
    {
        // Hashtable.Add throws ArgumentException if key "0" already exists; Hashtable keeps no
        // order, so the entry is first only when keys are read sorted, as GetSortKeys does.
        hashtable.Add("0", value);
    }

    /// <summary>
    /// 获取排序后的keys
    /// </summary>
    /// <param name="hashtable"></param>
    public static List<object> GetSortKeys(this Hashtable hashtable)
    {
        if(hashtable== null)
        {
            return null;
        }
        List<object> list = new List<object>();
        foreach (object item in hashtable.Keys)
        {
            list.Add(item);     
        }
        // Uses the default comparer, so keys of types that cannot be compared with each other make
        // Sort throw InvalidOperationException.
        list.Sort();
        return list;
    }

    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="hashtable"></param>
    /// <param name="key"></param>
    public static Hashtable SortHashTable(this Hashtable hashtable, string key)
    {
        if (hashtable == null)
        {
            return null;
        }
        Hashtable newHashtable = new Hashtable();
        foreach (object Fkey in hashtable.Keys)
        {
            // Every value must be a Hashtable whose keys are strings: a null value makes .Keys
            // throw, and other types fail a cast.
            foreach (string Skey in GetHashtable(hashtable, Fkey).Keys)
            {
                if (key == Skey)
                {
                    // A null or empty field counts as 0; any other text must parse as an int or
                    // int.Parse throws.
                    string str = GetHashtable(hashtable, Fkey)[key] == null || GetHashtable(hashtable, Fkey)[key].ToString() == string.Empty ? "0" : GetHashtable(hashtable, Fkey)[key].ToString();
                    int sortValue = int.Parse(str);
                    // Padding makes string order match numeric order for non-negative values of up
                    // to eight digits: 42 becomes "00000042", which sorts before "00000100".
                    string sortKey = sortValue.ToString().PadLeft(8, '0');
                    int i = 1;
                    // On a clash a numeric suffix is appended: a second record with 42 gets
                    // "000000421", a third "000000422", both sorting after "00000042".
                    if (newHashtable.ContainsKey(sortKey))
                    {
                        while (newHashtable.ContainsKey(sortKey + i))
                        {
                            i++;
                        }
                        sortKey += i;
                    }
                    // Records without the field are left out, and the nested Hashtable itself is
                    // stored, not a copy.
                    newHashtable[sortKey] = GetHashtable(hashtable, Fkey);
                }
            }            
         }
        return newHashtable;
    }


    public static string Tostring(this List<string> ts)
    {
        string _str = string.Empty;
        if (ts != null)
        {
            foreach (var item in ts)
            {
                _str = _str + item + ",";
            }
        }

        // TrimEnd removes every trailing comma, so ["a","b"] gives "a,b", a null or empty list
        // gives an empty string, and trailing empty items are dropped too.
        _str = _str.TrimEnd(',');
        return _str;
    }

    /// <summary>
    /// A null list is replaced by a new one that only the return value refers to, so callers must
    /// use the result.
    /// </summary>
    public static List<string> AddUnique(this List<string> ts, string item)
    {
        if (ts == null)
        {
            ts = new List<string>();
        }

        if (!ts.Contains(item))
        {
            ts.Add(item);
        }
        return ts;
    }
    /// <summary>
    /// 设置文本
    /// </summary>
    /// <param name="text"></param>
    /// <param name="value"></param>
    public static Text SetText(this Text text, string value)
    {
        TextGenerator textGenerator = new TextGenerator();
        RectTransform textRectTransform = text.GetComponent<RectTransform>();
        TextGenerationSettings generationSettings = text.GetGenerationSettings(textRectTransform.rect.size);
        textGenerator.Populate(value, generationSettings);
        int textLengthCanUsed = textGenerator.characterCountVisible;
        var str = value;
        // Truncation keeps room for the ellipsis: if 10 characters fit and value has 15, the first
        // 9 plus "…" are shown.
        if (value.Length > textLengthCanUsed)
        {
            // If no character fits, only the ellipsis is shown.
            str = value.Substring(0, Mathf.Max(textLengthCanUsed - 1, 0));
            str += "…";
        }
        text.text = str;
        return text;
    }
}
