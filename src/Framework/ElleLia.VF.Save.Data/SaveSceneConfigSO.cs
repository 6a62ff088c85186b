/*
 * Asset holding the default save file path, which SaveSceneManager resolves to a full path when no
 * path is passed.
 */
using UnityEngine;

namespace ElleLia.VF.Save.Data
{
    [CreateAssetMenu(menuName = "Configs/Save/Save Scene Config")]
    public class SaveSceneConfigSO : ScriptableObject
    {
        [SerializeField] private string _savePath = "saves/settlement.json";

        public string SavePath => _savePath;
    }
}
