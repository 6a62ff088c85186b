/*
 * Database entry describing one settler: a fixed identity when predefined, or a gender plus head
 * and body blueprint pools for generated settlers. Names come either from the stored predefined
 * name or from random first and last names drawn from the gender's lists in a settlers scene
 * config.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;
using UnityEngine.Analytics;

namespace ElleLia.VF.Settlement.Data {
    [CreateAssetMenu(menuName = "Schemes/Settlement/Settler Scheme")]
    public class SettlerSchemeSO : DatabaseElementSO {
        [SerializeField]
        private bool _isPredefined = true;
        [SerializeField]
        private Gender _gender;
        [SerializeField]
        private string _predefinedName;
        [SerializeField, Range(0, 99)]
        private byte _predefinedAge;
        [SerializeField]
        private GameObject _predefinedPrefab;
        [SerializeField]
        private HeadBlueprintSO[] _heads;
        [SerializeField]
        private BodyBlueprintSO[] _bodies;

        /// <summary>
        /// Underscores become spaces and every "Scheme" or "Definition" is removed, so an asset
        /// named Settler_Scheme shows as "Settler " with the trailing space kept.
        /// </summary>
        public override string ElementName => name.Replace("_", " ").Replace("Scheme", string.Empty).Replace("Definition", string.Empty);
        public bool IsPredefined => _isPredefined;
        public Gender Gender => _gender;
        public HeadBlueprintSO[] Heads => _heads;
        public BodyBlueprintSO[] Bodies => _bodies;
        public GameObject PredefinedPrefab => _predefinedPrefab;

        internal string GetName(SettlersSceneConfigSO p_config) {
            if (_isPredefined) return GetName();

            // Any gender other than Male uses the female lists. The matching list must not be
            // empty, since Random.Range(0, 0) returns 0 and the lookup below needs an element
            // there.
            int firstNameIndex = _gender == Gender.Male
                                         ? Random.Range(0, p_config.MaleFirstNames.Count)
                                         : Random.Range(0, p_config.FemaleFirstNames.Count);

            // First and last indexes are drawn independently, so any first name can pair with any
            // last name of the same gender.
            int lastNameIndex = _gender == Gender.Male
                                        ? Random.Range(0, p_config.MaleLastNames.Count)
                                        : Random.Range(0, p_config.FemaleLastNames.Count);

            string firstName = _gender == Gender.Male ? p_config.MaleFirstNames[firstNameIndex] : p_config.FemaleFirstNames[firstNameIndex];
            string lastName = _gender == Gender.Male ? p_config.MaleLastNames[lastNameIndex] : p_config.FemaleLastNames[lastNameIndex];
            return firstName + " " + lastName;
        }

        internal string GetName() {
            return _predefinedName;
        }
    }
}
