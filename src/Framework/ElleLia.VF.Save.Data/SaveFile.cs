/*
 * Root object that SaveSceneManager serializes to JSON: a settler count plus each register's data,
 * keyed by register ID or by object Guid string.
 */
using System.Collections.Generic;
using ElleLia.Core.Save.Data;

namespace ElleLia.VF.Save.Data
{
    public class SaveFile
    {
        public int SettlersAmount { get; set; }
        public Dictionary<string, SaveRegister> Registers { get; set; } = new Dictionary<string, SaveRegister>();
    }
}
