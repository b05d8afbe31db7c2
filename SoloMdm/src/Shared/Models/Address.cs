/*
 * Holds a postal address in MDM's shape and renders it as one display line. Country defaults to
 * "Россия", so a new instance is never blank until Country is cleared. ToString is the only logic
 * here.
 */
#pragma warning disable CA1416 // Проверка совместимости платформы
namespace Solo.Mdm.Shared.Models
{
    public class Address
    {
        /// <summary>
        /// Страна
        /// </summary>
        public string Country { get; set; } = "Россия";

        /// <summary>
        /// Регион
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Индекс
        /// </summary>
        public string ZipCode { get; set; }

        /// <summary>
        /// Улица, проспект или другое
        /// </summary>
        public string Street { get; set; }

        /// <summary>
        /// Номер дома/здания
        /// </summary>
        public string Building { get; set; }

        public string OfficeNumber { get; set; }

        /// <summary>
        /// Joins the non-empty parts in a fixed order with ", ": country, region, locality, street,
        /// building. The office follows after a space with the "оф. " prefix. For example, Country
        /// "Россия", Street "S" and OfficeNumber "5" give "Россия, S оф. 5".
        /// </summary>
        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            // Becomes true once any part has been written, so no separator is placed before the
            // first part that is actually present.
            var first = false;
            if (!string.IsNullOrEmpty(Country))
            {
                builder.Append(Country);
                first = true;
            }
            if (!string.IsNullOrEmpty(Region))
            {
                if (first)
                {
                    builder.Append(", ");
                }
                builder.Append(Region);
                first = true;
            }
            if (!string.IsNullOrEmpty(Location))
            {
                if (first)
                {
                    builder.Append(", ");
                }
                builder.Append(Location);
                first = true;
            }
            if (!string.IsNullOrEmpty(Street))
            {
                if (first)
                {
                    builder.Append(", ");
                }
                builder.Append(Street);
                first = true;
            }
            if (!string.IsNullOrEmpty(Building))
            {
                if (first)
                {
                    builder.Append(", ");
                }
                builder.Append(Building);
                first = true;
            }
            // The office part uses a plain space instead of a comma. It does not set the flag
            // because nothing follows it.
            if (!string.IsNullOrEmpty(OfficeNumber))
            {
                if (first)
                {
                    builder.Append(" ");
                }
                builder.Append("оф. ");
                builder.Append(OfficeNumber);
            }
            var value = builder.ToString();
            // When every part is null or empty, including a cleared Country, the caller gets the
            // "Не заполнен" placeholder instead of an empty string.
            return string.IsNullOrEmpty(value) ? "Не заполнен" : value;
        }
    }
}
