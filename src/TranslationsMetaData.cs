/*
 * JSON-mapped metadata for a translation set: data and module version numbers, update time, and
 * language.
 */
using System;
using JsonIO;

[DataSerializable]
public struct TranslationsMetaData {
    [DataName("version")]
    public int version;
    [DataName("module version")]
    public int moduleVersion;
    [DataName("updated")]
    public DateTime updatedAt;

    [DataName("language")]
    public string language;
}
