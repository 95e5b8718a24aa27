/*
 * Newtonsoft converter that reads JSON date values as local time and maps a null token to
 * default(DateTime).
 */
namespace OfficerReports.Converters;

using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class LocalDateTimeConverter : DateTimeConverterBase
{
    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        // The reader must already have parsed the token as a DateTime for this cast to succeed.
        return reader.Value == null ? default(DateTime) : ((DateTime)reader.Value).ToLocalTime();
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
    }
}
