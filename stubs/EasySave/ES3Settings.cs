// Stand-in for Easy Save 3's ES3Settings (global namespace): the encryption type and password used for the save file.
public class ES3Settings
{
    internal readonly ES3.EncryptionType encryptionType;
    internal readonly string encryptionPassword;

    public ES3Settings(ES3.EncryptionType encryptionType, string password)
    {
        this.encryptionType = encryptionType;
        encryptionPassword = password;
    }
}
