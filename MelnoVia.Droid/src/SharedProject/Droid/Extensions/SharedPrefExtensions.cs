/*
 * Copies each entry of a Bundle into a SharedPreferences editor, picking the typed put method from
 * the value's Java type. Values of other types, such as doubles or nested bundles, are skipped. A
 * null bundle or key set leaves the editor untouched. The editor is returned for chaining and
 * nothing is committed here.
 */
using System;
using Android.Content;
using Android.OS;
using MelnoVia.Core.Models;
using Boolean = Java.Lang.Boolean;
using Exception = Java.Lang.Exception;
using Float = Java.Lang.Float;
using Integer = Java.Lang.Integer;
using Long = Java.Lang.Long;
using String = Java.Lang.String;

namespace SharedProject.Droid.Extensions
{
    public static class SharedPrefExtensions
    {
        public static ISharedPreferencesEditor PutBundle(this ISharedPreferencesEditor editor, Bundle data)
        {
            if (data == null)
            {
                return editor;
            }

            var dataKeys = data.KeySet();

            if (dataKeys == null)
            {
                return editor;
            }

            foreach (var key in dataKeys)
            {
                var value = data.Get(key);

                // The checks are separate, but String, Integer, Float, Boolean and Long are
                // distinct types, so at most one put runs for each key.
                if (value is String)
                {
                    editor.PutString(key, value + string.Empty);
                }

                if (value is Integer)
                {
                    editor.PutInt(key, (int)value);
                }

                if (value is Float)
                {
                    editor.PutFloat(key, (float)value);
                }

                if (value is Boolean)
                {
                    editor.PutBoolean(key, (bool)value);
                }

                if (value is Long)
                {
                    editor.PutLong(key, (long)value);
                }
            }

            return editor;
        }
    }
}
