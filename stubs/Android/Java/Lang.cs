// Stand-in of Java.Lang (Mono.Android's Java bridge): objects that wrap .NET values and give Java's text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Java.Lang
{
    public interface ICharSequence : IEnumerable<char>, Android.Runtime.IJavaObject
    {
        char CharAt(int index);
        int Length();
        string ToString();
    }

    public class Object : Android.Runtime.IJavaObject
    {
        internal object Valor;

        public Object() { }

        internal Object(object valor) { Valor = valor; }

        public override string ToString() => Valor == null ? base.ToString() : Valor.ToString();

        /// <summary>
        /// Does nothing here, where Mono.Android releases the Java reference behind the object.
        /// </summary>
        public void Dispose() { }

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(bool value) => new Boolean(value);

        public static Object FromArray<T>(T[] value) => value == null ? null : new Object(value);

        public T[] ToArray<T>() => Valor is IEnumerable e ? e.Cast<T>().ToArray() : new T[0];
    }

    public sealed class Boolean : Object
    {
        public Boolean(bool value) : base(value) { }

        public override string ToString() => (bool)Valor ? "true" : "false";
    }

    public sealed class String : Object, ICharSequence
    {
        public String(string value) : base(value ?? "") { }

        public char CharAt(int index) => ((string)Valor)[index];

        public int Length() => ((string)Valor).Length;

        public IEnumerator<char> GetEnumerator() => ((string)Valor).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class StringBuilder : Object
    {
        readonly System.Text.StringBuilder texto = new System.Text.StringBuilder();

        public StringBuilder Append(string s) { texto.Append(s); return this; }

        public override string ToString() => texto.ToString();
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }
}
