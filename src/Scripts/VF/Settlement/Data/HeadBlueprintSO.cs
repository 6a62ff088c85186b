/*
 * Head asset that extends the body blueprint with pools of eyebrow, hair and beard elements plus
 * hair colors, and draws one element from each pool. Eyebrows resolve to a non-null element
 * whenever one exists. Hair and beard may come back null. The three picks are returned together in
 * a HeadElementsSet.
 */
using System.Collections.Generic;
using ElleLia.Utility;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data {
    [CreateAssetMenu(menuName = "Configs/Settlers/Head Blueprint")]
    public class HeadBlueprintSO : BodyBlueprintSO {
        
        #region Fields

        [SerializeField]
        private HeadElementSO[] _allowedEyebrows;
        [SerializeField]
        private HeadElementSO[] _allowedHairs;
        [SerializeField]
        private HeadElementSO[] _allowedBeards;
        [SerializeField]
        private Color[] _hairColors;

        #endregion

        #region Properties

        public HeadElementSO[] AllowedEyebrows => _allowedEyebrows;
        public HeadElementSO[] AllowedHairs => _allowedHairs;
        public HeadElementSO[] AllowedBeards => _allowedBeards;
        public Color[] HairColors => _hairColors;
        
        #endregion

        #region Private methods

        public HeadElementsSet GetRandomHeadElementsSet() {
            HeadElementSO eyebrows = GetProperHeadElement(_allowedEyebrows, false);
            // Allowing null means a null entry in the hair or beard array can be the pick, as can
            // an empty array.
            HeadElementSO hair = GetProperHeadElement(_allowedHairs, true);
            HeadElementSO beard = GetProperHeadElement(_allowedBeards, true);
            
            return new HeadElementsSet {
                Eyebrows = eyebrows,
                Hair = hair,
                Beard = beard
            };
        }

        /// <summary>
        /// Copies the array into a new list so the shuffle leaves the asset's order untouched. It
        /// then returns the first entry that passes: any entry when nulls are allowed, otherwise
        /// the first non-null one. Returns null if the array is empty or, when nulls are not
        /// allowed, holds only nulls; a null array makes the List constructor throw.
        /// </summary>
        private HeadElementSO GetProperHeadElement(HeadElementSO[] p_array, bool p_allowNull) {
            List<HeadElementSO> _elements = new(p_array);
            _elements.Shuffle();
            
            for (int i = 0; i < _elements.Count; i++) {
                if (p_allowNull || IsHeadElementCompatible(_elements[i])) 
                    return _elements[i];
            }
            return null;
        }

        private bool IsHeadElementCompatible(HeadElementSO p_element) {
            return p_element != null;
        }

        #endregion
    }

    /// <summary>
    /// Any of the three fields may be null, depending on what GetProperHeadElement found.
    /// </summary>
    public class HeadElementsSet {
        public HeadElementSO Eyebrows;
        public HeadElementSO Hair;
        public HeadElementSO Beard;
    }
}
