/*
 * Wraps MiniJSON encode and decode as extension methods, so dictionaries and lists can call toJson
 * and JSON strings can decode themselves.
 */
using System.Collections.Generic;

public static class MiniJsonExtensions
{
    public static string toJson( this Dictionary<string,object> obj )
    {
        return MiniJSON.jsonEncode( obj );
    }


    public static string toJson( this Dictionary<string,string> obj )
    {
        return MiniJSON.jsonEncode( obj );
    }


    public static string toJson( this List<string> obj )
    {
        return MiniJSON.jsonEncode( obj );
    }


    public static string toJson( this List<object> obj )
    {
        return MiniJSON.jsonEncode( obj );
    }


    public static List<object> arrayListFromJson( this string json )
    {
        // The as cast yields null when the decoded value is not a List<object>, for example when
        // the JSON is an object.
        return MiniJSON.jsonDecode( json ) as List<object>;
    }


    public static Dictionary<string,object> DictionaryFromJson( this string json )
    {
        return MiniJSON.jsonDecode( json ) as Dictionary<string,object>;
    }
}
