/*
 * Serializable save node that holds values as raw JSON elements under string keys, plus nested
 * runtime registers, each identified by Guid and tagged with a string ID.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace ElleLia.Core.Save.Data
{
    public class SaveRegister
    {
        public Guid Guid { get; set; }
        public string ID { get; set; }
        public Dictionary<string, JsonElement> Values { get; set; } = new Dictionary<string, JsonElement>();
        public List<SaveRegister> Runtime { get; set; } = new List<SaveRegister>();
    }
}
