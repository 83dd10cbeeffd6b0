using JsonIO;

namespace GameConfig {
    /// <summary>
    /// Game settings filled by GameConfigLoader from Resources/GameConfig.json.
    /// </summary>
    [DataSerializable]
    public class Config {
        [DataName("version")]
        public int version;
        [DataName("characters")]
        public CharacterConfig[] characters = new CharacterConfig[0];
    }
}
