/*
 * System.Text.Json converter that writes a UintID as its uint Value, as a bare number in values
 * and as a decimal string when it is a dictionary key. Both forms are read back into a new UintID.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Save.Logic
{
    public class UintIDJsonConverter : JsonConverter<UintID>
    {
        public override UintID Read(ref Utf8JsonReader p_reader, Type p_typeToConvert, JsonSerializerOptions p_options)
        {
            // GetUInt32 throws when the token is not a number that fits a uint, for example a
            // negative or fractional one.
            return new UintID(p_reader.GetUInt32());
        }

        public override void Write(Utf8JsonWriter p_writer, UintID p_value, JsonSerializerOptions p_options)
        {
            p_writer.WriteNumberValue(p_value.Value);
        }

        public override UintID ReadAsPropertyName(ref Utf8JsonReader p_reader, Type p_typeToConvert, JsonSerializerOptions p_options)
        {
            // uint.Parse throws for keys that are not decimal uint strings, for example "-1" or
            // "4294967296".
            return new UintID(uint.Parse(p_reader.GetString()));
        }

        public override void WriteAsPropertyName(Utf8JsonWriter p_writer, UintID p_value, JsonSerializerOptions p_options)
        {
            p_writer.WritePropertyName(p_value.Value.ToString());
        }
    }
}
