/*
 * Saves and restores object properties marked with ImagerProperty as Property elements with Name
 * and Value attributes. Values are converted to and from invariant-culture strings through
 * TypeDescriptor converters. Writing and reading both look up public and non-public instance
 * properties, so every written name can be found again on read. A separate helper matches strings
 * against wildcard patterns.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace Capture.Utils
{
    [AttributeUsage(AttributeTargets.Property)]
    class ImagerProperty : Attribute
    {
    }

    static class XmlHelper
    {
        private static CultureInfo _culture;
        public static CultureInfo Culture
        {
            get
            {
                return _culture ?? (_culture = CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The output order follows what GetProperties returns. As examples, true is written as
        /// "True", 100f as "100" and an enum as its member name.
        /// </summary>
        public static void WriteProperties(XmlTextWriter writer, object o)
        {
            var props = o.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (var p in props)
                if (p.IsDefined(typeof(ImagerProperty), true))
                {
                    // A null value of any type is written as an empty string.
                    object val = p.GetValue(o, null);
                    string valstr;
                    // A string value is written as it is; no converter is used.
                    if (val == null || val is string)
                        valstr = (string)val;
                    else
                        valstr = TypeDescriptor.GetConverter(val).ConvertToInvariantString(val);
                    WriteProperty(writer, p.Name, (val == null) ? "" : valstr);
                }
        }

        public static void WriteProperty(XmlTextWriter writer, string name, string value)
        {
            writer.WriteStartElement("Property");
            writer.WriteAttributeString("Name", name);
            writer.WriteAttributeString("Value", value);
            writer.WriteEndElement();
        }

        internal static void ReadProperty(XmlTextReader reader, object o)
        {
            var name = reader.GetAttribute("Name");
            var value = reader.GetAttribute("Value");

            var type = o.GetType();

            // An element without a Name attribute is ignored without any warning.
            if (name != null)
            {
                // Non-public marked properties are written, so they are looked up as well.
                var property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (property != null && property.IsDefined(typeof(ImagerProperty), true))
                {
                    // Parses the text with the property type's converter, for example Value "90"
                    // becomes the int 90 for JpgQuality.
                    var typedValue = TypeDescriptor.GetConverter(property.PropertyType)
                        .ConvertFromInvariantString(null, value);
                    property.SetValue(o, typedValue, null);
                }
                else
                    Trace.WriteLine("WARNING: Property " + name + " does not have [ImagerProperty] attribute set");
            }
        }

        /// <summary>
        /// Turns a wildcard pattern into an anchored, case-sensitive regex. For example,
        /// "IMG_?.jp*" is escaped to "IMG_\?\.jp\*" and then becomes "^IMG_.\.jp.*$", which matches
        /// "IMG_1.jpg" but not "IMG_12.jpg".
        /// </summary>
        public static bool IsMatch(string str, string pat, char singleWildcard = '?', char multipleWildcard = '*')
        {
            var singleWild = Regex.Escape(new string(singleWildcard, 1));
            var multipleWild = Regex.Escape(new string(multipleWildcard, 1));

            // The pattern is escaped first so that its regex-special characters match literally;
            // the wildcard characters are then put back as their escaped forms.
            pat = Regex.Escape(pat);       // escaped the whole string
            pat = pat.Replace(singleWild, ".");    // single wildcard, matches exactly 1
            pat = "^" + pat.Replace(multipleWild, ".*") + "$";   // multiple wildcard, matches 0 or more and anchors
            var reg = new Regex(pat);

            return reg.IsMatch(str);
        }
    }
}
