/*
 * Serializable character entry. Each field is mapped by DataName to a JSON key, so renaming a key
 * string changes the expected data format.
 */
using UnityEngine;

using JsonIO;

namespace GameConfig {
    [DataSerializable]
    public struct CharacterConfig {
        [DataName("id")]
        public int id;
        [DataName("star count")]
        public int starCount;
        [DataName("cube count")]
        public int cubeCount;

        [DataName("mode")]
        public string mode;
        [DataName("stage")]
        public int stage;

        /// <summary>
        /// if 0 , not set
        /// </summary>
        [DataName("level")]
        public int level;
    }
}
