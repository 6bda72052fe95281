/*
 * Reads typed values out of an Android Bundle, whatever Java type they were stored as. Each getter
 * turns the stored object into text and parses that text. When the key is missing or the text is
 * empty, it uses a default text instead. ToRecord uses these getters to build a PushRegionRecord
 * from a push payload.
 */
using System;
using System.Globalization;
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
    public static class BundleExtensions
    {
        public static int ParseOutInt(this Bundle value, string key, string defvalue = "0")
        {
            if (!value.ContainsKey(key))
            {
                return int.Parse(defvalue);
            }

            // Adding an empty string turns the stored Java object into its text: an Integer 250 or
            // a String "250" both give "250", and a null value gives an empty string.
            var workVal = value.Get(key) + string.Empty;

            // Empty text falls back to the default; text that is not a whole number, such as
            // "2.5", makes int.Parse throw.
            return int.Parse(string.IsNullOrEmpty(workVal) ? defvalue : workVal);
        }//ParseOutInt()

        /// <summary>
        /// float.Parse uses the invariant culture, as the Java float text does, whatever the device locale.
        /// </summary>
        public static float ParseOutFloat(this Bundle value, string key, string defvalue = "0")
        {
            if (!value.ContainsKey(key))
            {
                return float.Parse(defvalue, CultureInfo.InvariantCulture);
            }

            var workVal = value.Get(key) + string.Empty;

            return float.Parse(string.IsNullOrEmpty(workVal) ? defvalue : workVal, CultureInfo.InvariantCulture);
        }//ParseOutFloat()

        public static long ParseOutLong(this Bundle value, string key, string defvalue = "0")
        {
            if (!value.ContainsKey(key))
            {
                return long.Parse(defvalue);
            }

            var workVal = value.Get(key) + string.Empty;

            return long.Parse(string.IsNullOrEmpty(workVal) ? defvalue : workVal);
        }//ParseOutLong()

        public static DateTime GetDateTime(this Bundle value, string key)
        {
            // A missing or empty date defaults to the current local time.
            return value.GetDateTime(key, DateTime.Now);
        }//GetDateTime()

        public static DateTime GetDateTime(this Bundle value, string key, DateTime defvalue)
        {
            if (!value.ContainsKey(key))
            {
                return defvalue;
            }

            var workVal = value.Get(key) + string.Empty;

            if (!string.IsNullOrEmpty(workVal))
            {
                // DateTime.Parse reads the text with the device's current culture and throws on
                // text it cannot read.
                return DateTime.Parse(workVal);
            }

            return defvalue;
        }//GetDateTime()

        public static PushRegionRecord ToRecord(this Bundle value)
        {
            // All seven keys must be present, though their values may be empty; a null bundle or
            // any missing key gives null rather than a partial record.
            if (value == null || !value.ContainsKey("lat") || !value.ContainsKey("lng")
                || !value.ContainsKey("distance") || !value.ContainsKey("StartTime")
                || !value.ContainsKey("Duration") || !value.ContainsKey("zenritix") || !value.ContainsKey("message"))
            {
                return null;
            }

            return new PushRegionRecord
            {
                latitude = value.ParseOutFloat("lat", "0"),
                longitude = value.ParseOutFloat("lng", "0"),
                distance = value.ParseOutInt("distance", "0"),
                Duration = value.ParseOutInt("Duration", "0"),
                StartTime = value.GetDateTime("StartTime"),
                zenritix = value.GetString("zenritix"),
                message = value.GetString("message")
            };
        }//ToRecord()   
    }
}
