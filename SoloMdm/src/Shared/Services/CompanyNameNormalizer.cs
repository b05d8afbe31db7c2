/*
 * Reduces company names to a comparable key. It lowercases the name, strips separators and quotes,
 * then replaces spelled-out legal forms with their acronyms. A name written in full and the same
 * name written with its acronym therefore produce the same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Solo.Mdm.Shared.Services
{
    internal static class CompanyNameNormalizer
    {
        private static readonly char[] _specialChars = new char[] { ' ', '.', ',', '/', '\\', ';', '-', ':', '–', '—', '«', '»', '"' };

        /// <summary>
        /// Both columns are normalised like input names, so matching works on the stripped text.
        /// Sorting by full-name length handles names that contain each other. For example,
        /// "открытоеакционерноеобщество" must become "оао" before the "акционерноеобщество" rule
        /// runs, which would otherwise leave "открытоеао".
        /// </summary>
        private static readonly IList<(string Acronym, string FullName)> AcronymsNames = new List<(string Acronym, string FullName)>
        {
            ("ПАО", "Публичное акционерное общество"),
            ("ООО", "Общество с ограниченной ответственностью"),
            ("АО", "Акционерное общество"),
            ("НИИ", "Научно-исследовательский институт"),
            ("МИ", "Межрегиональная инспекция"),
            ("ФГУП", "Федеральное государственное унитарное предприятие"),
            ("ВК", "Военный комиссариат"),
            ("УПФ", "Управление пенсионного фонда"),
            ("ЦБ", "Центральный банк"),
            ("ОАО", "Открытое акционерное общество"),
            ("ЗАО", "Закрытое акционерное общество"),
        }
            .Select(x => (ToLowerAndRemoveSpecialChars(x.Acronym), ToLowerAndRemoveSpecialChars(x.FullName)))
            // т.к. есть краткие названия, которые являются частью полных названий других организаций
            .OrderByDescending(x => x.Item2.Length)
            .ToList();

        /// <summary>
        /// Null or empty input returns null, not an empty key. "ООО «Альфа»" and "Общество с
        /// ограниченной ответственностью Альфа" both become "оооальфа".
        /// </summary>
        public static string NormalizeName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            var builder = new StringBuilder(ToLowerAndRemoveSpecialChars(value));
            foreach (var item in AcronymsNames)
            {
                builder.Replace(item.FullName, item.Acronym);
            }
            return builder.ToString();
        }

        private static string ToLowerAndRemoveSpecialChars(string value)
        {
            // Drops every character listed in _specialChars, including spaces and both dash
            // variants, and keeps digits and other punctuation.
            return new string(value.Where(x => !_specialChars.Contains(x)).Select(char.ToLowerInvariant).ToArray());
        }
    }
}
