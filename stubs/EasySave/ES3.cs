// Stand-in for Easy Save 3's ES3 static class (global namespace): Save, Load and DeleteKey of JSON values
// in one save file under Application.persistentDataPath, AES-encrypted when the settings ask for it.
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

public static class ES3
{
    public enum EncryptionType
    {
        None,
        AES
    }

    const string FileName = "SaveFile.es3";
    const int SaltSize = 16;
    const int IvSize = 16;
    const int KeySize = 32;
    const int Iterations = 10000;

    public static void Save<T>(string key, T value, ES3Settings settings)
    {
        var data = ReadFile(settings);
        // Values go through System.Text.Json with default options, which write public properties
        // and skip fields, whereas Easy Save uses its own serializer and wraps each key as an
        // object with __type and value, so its files do not read back the same here.
        data[key] = JsonSerializer.SerializeToNode(value);
        WriteFile(data, settings);
    }

    public static T Load<T>(string key, T defaultValue, ES3Settings settings)
    {
        var data = ReadFile(settings);
        JsonNode node;
        if (!data.TryGetPropertyValue(key, out node))
        {
            return defaultValue;
        }
        return node.Deserialize<T>();
    }

    public static void DeleteKey(string key, ES3Settings settings)
    {
        var data = ReadFile(settings);
        if (data.Remove(key))
        {
            WriteFile(data, settings);
        }
    }

    static string FilePath
    {
        get { return Path.Combine(UnityEngine.Application.persistentDataPath, FileName); }
    }

    static bool Encrypted(ES3Settings settings)
    {
        return settings != null && settings.encryptionType == EncryptionType.AES;
    }

    static JsonObject ReadFile(ES3Settings settings)
    {
        var path = FilePath;
        if (!File.Exists(path))
        {
            return new JsonObject();
        }
        var bytes = File.ReadAllBytes(path);
        if (Encrypted(settings))
        {
            bytes = Decrypt(bytes, settings.encryptionPassword);
        }
        return JsonNode.Parse(Encoding.UTF8.GetString(bytes)).AsObject();
    }

    static void WriteFile(JsonObject data, ES3Settings settings)
    {
        var bytes = Encoding.UTF8.GetBytes(data.ToJsonString());
        if (Encrypted(settings))
        {
            bytes = Encrypt(bytes, settings.encryptionPassword);
        }
        var path = FilePath;
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }

    static byte[] DeriveKey(string password, byte[] salt)
    {
        return Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, KeySize);
    }

    // Layout: salt, IV, then the AES-CBC ciphertext.
    static byte[] Encrypt(byte[] plain, string password)
    {
        var salt = RandomNumberGenerator.GetBytes(SaltSize);
        using (var aes = Aes.Create())
        {
            aes.Key = DeriveKey(password, salt);
            aes.GenerateIV();
            var cipher = aes.EncryptCbc(plain, aes.IV);
            var result = new List<byte>(SaltSize + IvSize + cipher.Length);
            result.AddRange(salt);
            result.AddRange(aes.IV);
            result.AddRange(cipher);
            return result.ToArray();
        }
    }

    static byte[] Decrypt(byte[] data, string password)
    {
        var salt = new byte[SaltSize];
        var iv = new byte[IvSize];
        System.Array.Copy(data, 0, salt, 0, SaltSize);
        System.Array.Copy(data, SaltSize, iv, 0, IvSize);
        var cipher = new byte[data.Length - SaltSize - IvSize];
        System.Array.Copy(data, SaltSize + IvSize, cipher, 0, cipher.Length);
        using (var aes = Aes.Create())
        {
            aes.Key = DeriveKey(password, salt);
            return aes.DecryptCbc(cipher, iv);
        }
    }
}
