// Stand-in of Android.Text (Mono.Android): input filters, spanned text and text-change events.
using System;
using System.Collections;
using System.Collections.Generic;
using Java.Lang;

namespace Android.Text
{
    public interface ISpanned : ICharSequence { }

    public interface IInputFilter
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public class SpannedString : Java.Lang.Object, ISpanned
    {
        readonly string texto;

        public SpannedString(string texto) { this.texto = texto ?? ""; }

        public char CharAt(int index) => texto[index];

        public int Length() => texto.Length;

        public override string ToString() => texto;

        public IEnumerator<char> GetEnumerator() => texto.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        readonly int maximo;

        public InputFilterLengthFilter(int max) { maximo = max; }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int queda = maximo - (dest.Length() - (dend - dstart));
            if (queda <= 0)
            {
                return new Java.Lang.String("");
            }
            if (queda >= end - start)
            {
                return null;
            }
            // Unlike Android's LengthFilter, the cut does not step back to keep a surrogate pair
            // whole, and the kept text loses any spans of the source.
            return new Java.Lang.String(source.ToString().Substring(start, queda));
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
}
