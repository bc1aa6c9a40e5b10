/*
 * Wraps System.Enum calls for an enum type T, so callers write Enum<T>.Parse(...) instead of
 * passing typeof(T). TryParse and SafeParse turn any parse exception into false or a fallback
 * value. Iterator steps through the values in GetValues order and wraps at both ends. Nothing is
 * cached: GetValues, Count and each Iterator call build a fresh list.
 */
using System;
using System.Collections.Generic;

public static class Enum<T>
{
    // enum名リスト取得
    public static string[] GetNames()
    {
        return Enum.GetNames(typeof(T));
    }

    // string to enum
    public static T Parse(string val)
    {
        return (T)Enum.Parse(typeof(T), val);
    }
    
    // string to enum ダメだったら例外吐かずにfalse
    public static bool TryParse(string val, out T result)
    {
        bool returnVal = false;
        // result stays default(T) whenever parsing fails.
        result = default(T);
        try
        {
            result = Enum<T>.Parse(val);
            returnVal = true;
        }
        catch {}

        return returnVal;
    }

    // string to enum ダメだったらfailsafeをかえす
    public static T SafeParse(string val, T failsafe)
    {
        T result = failsafe;
        if (Enum<T>.TryParse(val, out result)) {
            return result;
        }
        return failsafe;
    }

    /// <summary>
    /// enumの値を取得
    /// </summary>
    /// <returns>The values.</returns>
    public static IList<T> GetValues()
    {
        IList<T> values = new List<T>();
        // Order is that of Enum.GetValues, which sorts by underlying value.
        foreach (var val in Enum.GetValues(typeof(T))) {
            values.Add((T)val);
        }
        return values;
    }

    /// <summary>
    /// 指定した値が定義されているかどうか
    /// </summary>
    /// <returns>定義されていれば<c>true</c>、それ以外は<c>false</c></returns>
    /// <param name="val">Value.</param>
    public static bool IsDefined(Object val)
    {
        return Enum.IsDefined(typeof(T), val);
    }
    
    /// <summary>
    /// enumの基になる型
    /// </summary>
    /// <returns>The underlying type.</returns>
    public static Type GetUnderlyingType()
    {
        return Enum.GetUnderlyingType(typeof(T));
    }

    /// <summary>
    /// enumの要素数
    /// </summary>
    public static int Count
    {
        get {           
            // Builds the full value list on every read.
            return Enum<T>.GetValues().Count;
        }
    }
    
    /// <summary>
    /// enumの値を循環させる
    /// </summary>
    public static class Iterator
    {
        // 次の要素
        public static T GetNext(T val)
        {
            var values = Enum<T>.GetValues();
            var count = values.Count;
            var index = values.IndexOf(val);
            // An unknown value gives index -1, so (-1 + count + 1) % count = 0 returns the first
            // value. The last value also wraps to the first.
            index = (index + count + 1) % count;

            return values[index]; 
        }

        public static T GetPreview(T val)
        {
            var values = Enum<T>.GetValues();
            var count = values.Count;
            var index = values.IndexOf(val);
            // Adding count keeps the index non-negative: from index 0 with 5 values, (0 + 5 - 1) %
            // 5 = 4 gives the last value.
            index = (index + count - 1) % count;

            return values[index]; 
        }
    }
}
