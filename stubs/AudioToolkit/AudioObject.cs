// Stand-in for Audio Toolkit's AudioObject (global namespace): the handle of one playing sound or track.
public class AudioObject : UnityEngine.Object
{
    public AudioObject(string audioID)
    {
        this.audioID = audioID;
        pitch = 1f;
    }

    public string audioID { get; private set; }

    public float pitch { get; set; }
}
