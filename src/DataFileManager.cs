/*
 * A lazily created singleton that reads and writes encrypted text files. Each relative path is
 * resolved through JsonIO.Util.AppDataFilePath, and EncryptionHelper performs the file I/O.
 * ReadFile returns null on any exception. The JSON helpers pass that null straight to JsonReader,
 * and serialize objects before writing.
 */
using UnityEngine;
using JsonIO;

public class DataFileManager {
    static DataFileManager instance;
    public static DataFileManager Instance {
        get {
            return instance ?? (instance = new DataFileManager());
        }
    }

    EncryptionHelper encryption;
    EncryptionHelper Encryption {
        get {
            // The encryption helper is built once, on first use, from a fixed key string.
            return encryption ?? (encryption = new EncryptionHelper("ENCRYPTION_KEY_PLACEHOLDER"));
        }
    }

    public string ReadFile(string filePath) {
        filePath = JsonIO.Util.AppDataFilePath(filePath);
        try {
            return Encryption.ReadFile(filePath);
        } catch (System.Exception) {
        }
        return null;
    }

    public void WriteFile(string filePath, string data) {
        filePath = JsonIO.Util.AppDataFilePath(filePath);
        Encryption.WriteFile(filePath, data);
    }

    public T ReadJsonFile<T>(string filePath) where T : class, new() {
        return JsonReader.ReadFromString<T>(ReadFile(filePath));
    }

    public void WriteJsonFile(string filePath, object obj) {
        WriteFile(filePath, JsonWriter.WriteToString(obj));
    }
}
