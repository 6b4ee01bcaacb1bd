/*
 * Declares member metadata for JSON mapping, plus delegates that export an object to a JsonWriter
 * or import a value, each in an untyped and a generic form.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }

    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public   delegate void ExporterFunc<T> (T obj, JsonWriter writer);

    internal delegate object ImporterFunc (object input);
    public   delegate TValue ImporterFunc<TJson, TValue> (TJson input);
}
